using System;
using System.Windows.Forms;

namespace FirmwareFinderRewrite
{
    static class Program
    {
        /// <summary>
        /// The one main window; the finder, the database and the choose-model window write to it.
        /// </summary>
        public static MainForm mainForm;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            mainForm = new MainForm();
            Application.Run(mainForm);
        }
    }
}
