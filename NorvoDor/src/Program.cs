/*
 * Starts the application: enables visual styles, selects GDI text rendering, then runs MainForm's
 * message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace NorvoDor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, otherwise it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }

        internal static void LogException(Exception ex)
        {
        }
    }
}
