using System.Windows.Forms;

namespace MinoVel
{
    // Fix scrollbars update on Rtf updates - http://www.codeproject.com/Articles/5948/Resolving-the-Rich-Text-Box-Scroll-Bar-Issue
    class RichTextboxUpdatableScrollbars : RichTextBox
    {
        /// <summary>
        /// Because this hides rather than overrides the base property, assignments made through a
        /// RichTextBox reference skip the refresh.
        /// </summary>
        public new string Rtf
        {
            get
            { 
                return base.Rtf; 
            }
            set
            {
                // Just using base.Rtf = value; the horizontal scrollbar doesn't "inspect" the new RTF content
                base.Rtf = value;

                // Pretend the control just got a new handle...
                this.RecreateHandle();
            }            
        }
    }
}
