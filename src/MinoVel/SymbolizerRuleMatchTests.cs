/*
 * Exercises the symbolizer correction code against Word. TestSelection walks the current selection
 * and finds each run of space characters inside it. It replaces each run that differs from a
 * single no-break space with one, keeping formatting. TestActiveDocument builds a default profile
 * with every rule type switched on and runs three finders over the document content in turn. For
 * every modification option of every match it requests correction info, then releases the COM
 * objects each step obtained.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;
using ATApplication = Microsoft.Office.Interop.Word.Application;
using ATWord = Microsoft.Office.Interop.Word;
using System.Runtime.InteropServices;
using MinoVel;
using JaldeNia.Strings;

namespace MinoVel
{
    class SymbolizerRuleMatchTests
    {
        //tests isolated behaviours of the correction inforamtion returned by a selection of search rules

        //==============================================================================

        public void TestSelection(ATApplication app)
        {
            int mode = 1;
            ATWord.Selection selection = null;
            ATWord.Range selectionRange = null;
            ATWord.Range workingRange = null;

            try
            {
                selection = app.Selection;
                selectionRange = selection.Range;

                string correction = (mode == 2) ? " " : "\u00A0";
                string spaceChars = StringHelpers.GetSpaceCharacters(true);                

                // Works on a copy collapsed to the selection start, so the selection range itself
                // is not moved and can bound every pass.
                workingRange = selectionRange.Duplicate;
                workingRange.Collapse(ATWord.WdCollapseDirection.wdCollapseStart);

                // Caps the loop: the method returns after more than 100 passes even if spaces
                // remain.
                int index = 0; //prohibit an infinate loop
                int res = 0; //a positive value indicates that we've found at least one character                
                do
                {
                    index++;

                    //search for the first space character
                    res = workingRange.MoveStartUntil(spaceChars, ATWord.WdConstants.wdForward);
                    // A positive result means the start moved forward to the next space character;
                    // zero ends the loop.
                    if (res > 0) //there is a space character after the caret
                    {
                        // Narrows the range to that single space character; a space found past the
                        // selection end ends the method.
                        workingRange.End = workingRange.Start + 1;
                        //it can't be after the original range
                        if (workingRange.End > selectionRange.End) return;

                        // Extends over the rest of the run, then clips at the selection end.
                        // Example: in "a   b" the three spaces become one range, which is replaced
                        // by a single no-break space.
                        workingRange.MoveEndWhile(spaceChars, ATWord.WdConstants.wdForward);
                        //stop the range from extending outside the original one
                        if (workingRange.End > selectionRange.End) workingRange.End = selectionRange.End;

                        // Runs that already equal the correction are left untouched.
                        if (workingRange.Text != correction) workingRange.ReplaceRangeWithFormatting(correction);       

                        //collapse the range to its end,             
                        //then try to search again
                        workingRange.Collapse(ATWord.WdCollapseDirection.wdCollapseEnd);
                    }

                    if (index > 100) return;
                }
                while (res > 0);
            }
            finally
            {
                // Released in reverse order of acquisition, including after the early returns
                // inside the loop.
                if (workingRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange);
                if (selectionRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(selectionRange);
                if (selection != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection);
            }
        }

        public void TestActiveDocument(ATApplication app)
        {
            ATWord.Document doc = null;
            ATWord.Range docRange = null;
            List<ISymbolizerRuleMatch> data = null;
            ISymbolizerRuleMatch match = null;

            try
            {
                doc = app.ActiveDocument;
                docRange = doc.Content;

                // UseFile = false builds the profile without reading a file. The loop then
                // activates each rule type that has settings, so all three finders below run with
                // every available rule.
                var profileFactory = new SymbolizerDefaultProfileFactory { UseFile = false };
                var profile = profileFactory.Create();
                foreach (SymbolizerRuleType val in Enum.GetValues(typeof(SymbolizerRuleType)))
                {
                    var settings = profile.GetRuleSettings(val);
                    if (settings != null) settings.IsActive = true;                    
                }

                var rangeSymbolFinder = new SymbolizerRangeSymbolFinder();
                rangeSymbolFinder.ConfigureFromProfile(profile, null);
                // Each finder's results go through the same cycle. The correction info is
                // requested for every non-null modification option and its Range released at once.
                // Then every match releases its own COM objects.
                data = rangeSymbolFinder.Search(docRange, null);
                if (data != null)
                {
                    for (int i = 0; i < data.Count; ++i)
                    {
                        match = data[i];
                        foreach (SymbolizerRuleMatchModificationOption op in match.ModificationOptions)
                        {
                            if (op != null)
                            {
                                RangeCorrectionInfo info = match.GetCorrectionInfo(app, op.Type);
                                if (info != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(info.Range);
                            }
                        }
                    }

                    data.ForEach(m => m.ReleaseComObjects());
                    // Nulling data after the release keeps the finally block from releasing these
                    // matches a second time.
                    data = null;
                }

                var excessFinder = new SymbolizerExcessiveSpaceFinder();
                excessFinder.ConfigureFromProfile(profile, new List<String>());
                data = excessFinder.Search(docRange, null);
                if (data != null)
                {
                    for (int i = 0; i < data.Count; ++i)
                    {
                        match = data[i];
                        foreach (SymbolizerRuleMatchModificationOption op in match.ModificationOptions)
                        {
                            if (op != null)
                            {
                                RangeCorrectionInfo info = match.GetCorrectionInfo(app, op.Type);
                                if (info != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(info.Range);
                            }
                        }
                    }

                    data.ForEach(m => m.ReleaseComObjects());
                    data = null;
                }

                var rangeTextFinder = new SymbolizerRangeTextFinder();
                rangeTextFinder.ConfigureFromProfile(profile, null);
                data = rangeTextFinder.Search(docRange, null);
                if (data != null)
                {
                    for (int i = 0; i < data.Count; ++i)
                    {
                        match = data[i];
                        foreach (SymbolizerRuleMatchModificationOption op in match.ModificationOptions)
                        {
                            if (op != null)
                            {
                                RangeCorrectionInfo info = match.GetCorrectionInfo(app, op.Type);
                                if (info != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(info.Range);
                            }
                        }
                    }

                    data.ForEach(m => m.ReleaseComObjects());
                    data = null;
                }
            }
            finally
            {
                // Data is still set here only when an exception interrupted one of the three
                // passes.
                if (data != null) data.ForEach(m => m.ReleaseComObjects());
                if (docRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(docRange);
                if (doc != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
            }
        }
    }
}
