using System;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Debug builds only (AddinModule.TestRoutines): one button per debug routine of the add-in,
    /// each run against the host's Word application.
    /// </summary>
    internal partial class TestsForm4 : Form
    {
        private static readonly string[] RoutineNames =
        {
            "AssortedRangeTests.TestSelection",
            "CenterToWordWindowTests.CenterFormToWordWindow",
            "DtpToolsTests.HotKeyTests",
            "SymbolizerPhraseFinderTests.TestActiveDocument",
            "SymbolizerRuleMatchTests.TestSelection",
            "SymbolizerRuleMatchTests.TestActiveDocument",
            "WordbreakerTests.TestActiveDocument",
        };

        public TestsForm4()
        {
            Text = "Tests";
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
            foreach (var name in RoutineNames)
            {
                var button = new Button { Text = name, AutoSize = true };
                button.Click += (sender, args) =>
                {
                    try
                    {
                        RunRoutine(name, AppHelpers.WordApp);
                    }
                    catch (Exception ex)
                    {
                        AppExceptionHandler.HandleException(ex);
                    }
                };
                panel.Controls.Add(button);
            }
            Controls.Add(panel);
            ClientSize = new System.Drawing.Size(360, 260);
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>Runs the routine of that name; in TestsForm4.Routines.cs, which joins the build with the routines.</summary>
        partial void RunRoutine(string name, Word.Application app);
    }
}
