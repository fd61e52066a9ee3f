using System;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;
using System.Runtime.InteropServices;
using JaldeNia.Math;
using JaldeNia.Office.Word;

namespace MinoVel
{

   //***********************************************************************
   /// <summary>
   ///   <para>Find textboxes that may have ovrflow.</para>
   /// </summary>
   //***********************************************************************
   internal sealed class PfcTextboxFinder
   {
      // We want to find cases where a paragraph mark may have overflown
      // to the bottom of the shape without rendering itself. We can
      // also find more severe cases where the text overflows without
      // hope of ever being rendered. Because algorithmic determination of
      // these cases is a bitch, especially for the occurrence where the
      // text of a shape defined 0.1mm narrower doesn't overflow its
      // margins, it's much more feasible to compare the text overflow
      // with an appropriate safety margin, i.e. find textboxes of which
      // bottom text doesn't overflow (not sure whether it renders or not)
      // but is close enough to the margin to be a need for attention.
      // The magic constant is the multiplier applied to the font size
      // to calculate the safety margin
      private const Single MagicSafetyMarginMultiplier = 0.25F;

      private const Byte NoOverflow = 0;
      private const Byte UncertainOverflow = 80;
      private const Byte CertainOverflow = 100;
      private const Byte UncheckableOverflow = 110;

      //----------
      public Byte ShapeHasOverflow(Application app, Shape shape)
      {
         if (shape == null)
         {
            throw new ArgumentNullException("shape");
         }

         if (shape.Type != MsoShapeType.msoTextBox &&
             shape.Type != MsoShapeType.msoCallout &&
             shape.Type != MsoShapeType.msoAutoShape)
         {
            return NoOverflow;
         }

         TextFrame textframe = null;
         Range textrange = null;
         Range lastvisiblecharrange = null;
         Range lastvisiblelinerange = null;
         try
         {
            textframe = shape.TextFrame;
            if (textframe == null)
            {
               return NoOverflow;
            }

            if (textframe.HasText == MsoTriState.msoFalse)
            {
               return NoOverflow;
            }

            // Auto-sized frames grow or shrink with their text, so they can't overflow.
            if (textframe.AutoSize != MsoAutoSize.msoAutoSizeNone)   // AutoSize takes care of itself
            {
               return NoOverflow;
            }

            // Overflow reported by Word is certain; otherwise calculate a safety margin
            // Most easily done by seeing how close the last character is to the boundary
            // of the text frame.
            if (textframe.Overflowing)
            {
               return CertainOverflow;
            }

            textrange = textframe.TextRange;
            if (textrange == null)
            {
               return NoOverflow;
            }

            // A range of at most one character holds only the final paragraph mark, so there is no
            // text to overflow.
            if (textrange.End - textrange.Start <= 1)
            {
               return NoOverflow;
            }

            if (textframe.Orientation != MsoTextOrientation.msoTextOrientationHorizontal)
            {
               return UncheckableOverflow;
            }

            lastvisiblecharrange = WordHelpers.GetRangeLastVisibleCharRange(textrange);
            lastvisiblelinerange = WordHelpers.GetRangeExpandedToLineStart(lastvisiblecharrange, textrange.Start, lastvisiblecharrange.End);

            // If the font at the end of the textframe is too small (so that all characters load
            // before the end point before overflowing; we may missing a high-risk overflow from big
            // text that otherwise wouldn't pass the safety margin test
            Single lastchary = (Single)lastvisiblecharrange.get_Information(WdInformation.wdVerticalPositionRelativeToTextBoundary);
            Single tallestfontsize = WordHelpers.GetRangeTallestFontSize(app, lastvisiblelinerange);
            // For example, a last line at 100pt in 12pt type gives an estimated text bottom of
            // 112pt.
            Single theoreticalboundary = lastchary + tallestfontsize;

            // If visible range really is first char on paragraph (horizontal wrapping), add para spacing
            if (IsRangeOnFirstLineOfParagraph(lastvisiblecharrange))
            {
               ParagraphFormat pFormat = null;
               try
               {
                  pFormat = lastvisiblecharrange.ParagraphFormat;
                  theoreticalboundary += pFormat.SpaceBefore;
               }
               finally
               {
                  if (pFormat != null)
                  {
                     JaldeNia.Office.OfficeHelpers.ReleaseComObject(pFormat);
                  }
               }
            }

            // Free space below the estimated text bottom; a negative value means the text bottom
            // lies past the usable height.
            Single safetymargin = shape.Height - textframe.MarginTop - textframe.MarginBottom - theoreticalboundary;

            // The safety margin test
            Single safetythreshold = tallestfontsize * MagicSafetyMarginMultiplier;
            if (safetymargin >= safetythreshold)
            {   // Appropriate margin of safety
               return NoOverflow;
            }
            if (Math.Abs(safetymargin) < safetythreshold)
            {  // Bluecoat probable; check visually
               return UncertainOverflow;
            }
            else
            {   // Probable red dot overflow
               return CertainOverflow;
            }
         }
         finally
         {
            if (lastvisiblelinerange != null)
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(lastvisiblelinerange);
            if (lastvisiblecharrange != null)
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(lastvisiblecharrange);
            if (textrange != null)
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(textrange);
            if (textframe != null)
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(textframe);
         }
      }

      private Paragraph GetRangeFirstParagraph(Range range)
      {
         Paragraphs paragraphs = null;
         try
         {
            paragraphs = range.Paragraphs;
            return paragraphs[1];
         }
         finally
         {
            if (paragraphs != null)
            {
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphs);
            }
         }
      }

      /// <summary>
      /// True when the range starts on the same vertical position as the first character of its
      /// paragraph.
      /// </summary>
      private Boolean IsRangeOnFirstLineOfParagraph(Range range)
      {
         Range paraStart = null;
         Range wholeRange = null;
         Paragraphs lastparas = null;
         Paragraph lastpara = null;
         try
         {
            wholeRange = range.Duplicate;
            wholeRange.Collapse(WdCollapseDirection.wdCollapseStart);
            
            lastparas = wholeRange.Paragraphs;
            lastpara = lastparas[1];

            paraStart = lastpara.Range;
            paraStart.Collapse(WdCollapseDirection.wdCollapseStart);
            // The paragraph start is one character long so that its vertical position can be read.
            paraStart.MoveEnd(WdUnits.wdCharacter, 1);
            Single wholelinepos = (Single)wholeRange.get_Information(WdInformation.wdVerticalPositionRelativeToTextBoundary);
            Single lineStartPos = (Single)paraStart.get_Information(WdInformation.wdVerticalPositionRelativeToTextBoundary);

            return MathHelpers.DoubleEqual(wholelinepos, lineStartPos);
         }
         finally
         {
            if (paraStart != null)
            {
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraStart);
            }
            if (lastpara != null)
            {
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(lastpara);
            }
            if (lastparas != null)
            {
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(lastparas);
            }
            if (wholeRange != null)
            {
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(wholeRange);
            }
         }
      }
   }
}
