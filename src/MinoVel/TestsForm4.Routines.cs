/*
 * Maps a button's routine name to its call against the Word application passed in. A name with no
 * matching case does nothing. The phrase-finder routine uses the first symbolizer profile and
 * reports its match count in a message box titled with the routine name.
 */
using System.Linq;
using System.Windows.Forms;
using JaldeNia.Office.Word;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    // The calls of TestsForm4's buttons. Listed in MinoVel.csproj until the debug routines compile.
    internal partial class TestsForm4
    {
        partial void RunRoutine(string name, Word.Application app)
        {
            // The case labels must spell the entries of RoutineNames in TestsForm4.cs exactly,
            // because the button text is the key; a misspelt label leaves its button doing
            // nothing.
            switch (name)
            {
                case "AssortedRangeTests.TestSelection":
                    AssortedRangeTests.TestSelection(app);
                    break;
                case "CenterToWordWindowTests.CenterFormToWordWindow":
                    // Passes this form and the handle of Word's active window, so the form is
                    // centred over Word.
                    CenterToWordWindowTests.CenterFormToWordWindow(this, WordHelpers.GetActiveWordWindowHandle(app));
                    break;
                case "DtpToolsTests.HotKeyTests":
                    DtpToolsTests.HotKeyTests();
                    break;
                case "SymbolizerPhraseFinderTests.TestActiveDocument":
                    // First() throws when GetAllProfiles yields no profile; the button's click
                    // handler hands that exception to AppExceptionHandler.
                    var phraseTests = new SymbolizerPhraseFinderTests(SymbolizerHelpers.GetAllProfiles().First());
                    phraseTests.TestActiveDocument(app);
                    MessageBox.Show(phraseTests.Matches.Count.ToString(), name);
                    break;
                case "SymbolizerRuleMatchTests.TestSelection":
                    new SymbolizerRuleMatchTests().TestSelection(app);
                    break;
                case "SymbolizerRuleMatchTests.TestActiveDocument":
                    new SymbolizerRuleMatchTests().TestActiveDocument(app);
                    break;
                case "WordbreakerTests.TestActiveDocument":
                    new WordbreakerTests().TestActiveDocument(app);
                    break;
            }
        }
    }
}
