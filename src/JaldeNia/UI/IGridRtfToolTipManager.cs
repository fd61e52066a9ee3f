/*
 * Supplies RTF tooltips for iGrid cells: ConfigureRichTextBox prepares the box, GenerateRtf builds
 * text for a cell, and the other members give column, interval, permission and display location.
 */
using System.Drawing;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;

namespace JaldeNia.UI
{	
    internal interface IGridRtfToolTipManager    
	{		
        int TipColumnIndex { get; }

        int TooltipInterval { get; }
        
        string GenerateRtf(iGrid grid, iGCell cell, RichTextBox richTextBox);

		bool IsTooltipPermitted { get; }

		Point GetTooltipSuggestedDisplayLocation(iGrid grid, iGCell cell);

		void ConfigureRichTextBox(RichTextBox richTextBox);
	}
}
