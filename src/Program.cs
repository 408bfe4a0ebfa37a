using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace setupcom
{
    static class Program
    {
        /// <summary>
        /// Opens the main window, unless the program is running already: then that instance is
        /// handed to Form1.HandleRunningInstance and this one ends.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Process instance = Form1.GetRunningInstance();
            if (instance == null)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Form1());
            }
            else
            {
                Form1.HandleRunningInstance(instance);
            }
        }
    }
}
