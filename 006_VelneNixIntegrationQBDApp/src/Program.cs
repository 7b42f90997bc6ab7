/*
 * Starts the Windows Forms importer on a single-threaded apartment thread and keeps it running
 * until MainForm closes.
 */
using System;
using System.Windows.Forms;

namespace VelneNix.Integration.QBD.App
{
    internal static class Program
    {
        /// <summary>
        /// The invoice importer: one main window.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // This call must come before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
