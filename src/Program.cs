/*
 * Starts the Windows Forms app with visual styles on an STA thread and runs FormMain until it
 * closes.
 */
using System;
using System.Windows.Forms;

namespace AM_LANVENOR_Config_Tool
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
