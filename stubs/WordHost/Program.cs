// Stand-in for Microsoft Word as the program that loads the add-in: WordHost.exe [file.docx] starts the
// licence-server stand-in on this machine, creates the Word stand-in's Application with the document named
// on the command line (a new document without one), and shows one window (HostWindow.cs) in which the
// add-in is created as Word creates a COM add-in: by its ProgId, from MinoVel.dll beside this program.
// The host has no feature of its own; it only plays Word's part.
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using WinApp = System.Windows.Forms.Application;

namespace WordHost
{
    internal static class Program
    {
        /// <summary>The add-in's ProgId and its type in MinoVel.dll.</summary>
        internal const string AddinProgId = "MinoVel.AddinModule";
        internal const string AddinTypeName = "MinoVel.AddinModule, MinoVel";

        [STAThread]
        private static int Main(string[] args)
        {
            WinApp.EnableVisualStyles();
            WinApp.SetCompatibleTextRenderingDefault(false);
            WinApp.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            WinApp.ThreadException += (s, e) => ReportError("An error in the add-in or the host", e.Exception);

            HttpListener licenseServer = null;
            try
            {
                // The add-in's default licence server address (its setting LicenseServerUrl may name another).
                licenseServer = LicenseServer.LicenseServerHost.Start(LicenseServer.LicenseServerHost.DefaultPrefix);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("WordHost: the licence-server stand-in could not start at "
                    + LicenseServer.LicenseServerHost.DefaultPrefix + " (" + ex.Message + "); is another WordHost running?");
            }

            ApplicationImpl app = WordStandIn.CreateApplication();
            string startMessage = null;
            if (args.Length > 0)
            {
                try
                {
                    app.Documents.Open(FileName: Path.GetFullPath(args[0]));
                }
                catch (Exception ex)
                {
                    startMessage = "Could not open " + args[0] + ": " + ex.Message;
                    Console.Error.WriteLine("WordHost: " + startMessage);
                }
            }
            if (app.Documents.Count == 0)
            {
                app.Documents.Add();
            }

            try
            {
                using (var window = new HostWindow(app, startMessage))
                {
                    WinApp.Run(window);
                }
            }
            finally
            {
                try { licenseServer?.Close(); } catch (ObjectDisposedException) { }
            }
            return 0;
        }

        internal static void ReportError(string what, Exception ex)
        {
            Console.Error.WriteLine("WordHost: " + what + ": " + ex);
            MessageBox.Show(what + ":\n\n" + ex, "Word (stand-in)", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
