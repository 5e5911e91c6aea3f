using System;
using System.Windows.Forms;

namespace TeldaVo
{
    static class Program
    {
        /// <summary>
        /// Starts the viewer as an independent application, on the file given as first argument
        /// (an empty name opens the file dialog).
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The skin must be set before the first DevExpress control is created.
            AnalyzeControler.SetSkin(false);
            Application.Run(new MPQViewer(args.Length > 0 ? args[0] : "", false, true));
        }
    }
}
