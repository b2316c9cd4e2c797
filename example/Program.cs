/*
 * Starts the example: enables visual styles, then runs MainForm's message loop on a
 * single-threaded-apartment thread until the window closes.
 */
using System;
using System.Windows.Forms;

namespace Polenter.ListViewControllers.Example
{
    /// <summary>
    /// starts the example window
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
