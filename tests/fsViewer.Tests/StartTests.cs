/*
 * Runs the program's real entry point on an STA thread with a timer that reads and closes the main
 * window. This checks the title with no argument and with a file argument, and that the program
 * ends after the window closes.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace fsViewer.Tests
{
    public class StartTests
    {
        // Program.Main on its own thread, as the exe starts it; gives the main window's title.
        static string start(params string[] args)
        {
            string title = null;
            Exception error = null;
            var t = new Thread(() =>
            {
                try
                {
                    // The WinForms timer ticks on this thread inside the message loop that Main
                    // runs; closing the single frmMain ends that loop, so Invoke returns.
                    var timer = new System.Windows.Forms.Timer { Interval = 1500 };
                    timer.Tick += (s, e) => { timer.Stop(); Form f = Application.OpenForms.OfType<frmMain>().Single(); title = f.Text; f.Close(); };
                    timer.Start();
                    typeof(frmMain).Assembly.EntryPoint.Invoke(null, new object[] { args });
                }
                catch (Exception e) { error = e; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // If the window is not closed, Main never returns and the join fails after 30 s.
            Assert.True(t.Join(30000), "the program did not close");
            Assert.Null(error);
            return title;
        }

        [Fact]
        public void StartsWithAndWithoutAFileAndCloses()
        {
            // Without a file the default title is shown; with a file it is followed by the path.
            Assert.Equal("FlexSem Viewer", start());
            string mesh = Fixtures.Mesh();
            Assert.Equal("fsViewer : " + mesh, start(mesh));
        }
    }
}
