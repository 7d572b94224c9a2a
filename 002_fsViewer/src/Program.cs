using System;
using System.Windows.Forms;

namespace fsViewer
{
    static class Program
    {
        /// <summary>
        /// Starts the viewer; the first argument, when given, is the file to open.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            frmMain frm = new frmMain();
            if (args.Length > 0)
                frm.initFile = args[0];
            Application.Run(frm);
        }
    }
}
