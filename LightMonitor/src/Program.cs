/*
 * Starts the WinForms message loop on the main Form1 window; the process ends when that window
 * closes.
 */
using System;
using System.Windows.Forms;

namespace LightMonitor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Form1());
        }
    }
}
