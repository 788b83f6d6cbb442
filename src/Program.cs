/*
 * Entry point: enables visual styles, makes controls default to GDI text rendering, and runs the
 * message loop with Form1 until it closes.
 */
using System;
using System.Windows.Forms;

namespace WordTree
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
