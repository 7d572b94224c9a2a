using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace fsViewer.Tests
{
    /// <summary>
    /// Drives the forms as a user would: private handlers and fields through reflection, and
    /// modal message boxes answered by a timer.
    /// </summary>
    static class Gui
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object o, string name)
        {
            FieldInfo f = o.GetType().GetField(name, all);
            return (T)(f != null ? f.GetValue(o) : o.GetType().GetProperty(name, all).GetValue(o));
        }

        public static void Set(object o, string name, object v) { o.GetType().GetField(name, all).SetValue(o, v); }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethods(all).Single(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
        }

        /// <summary>
        /// Runs action, answering every modal dialog it opens with result.
        /// </summary>
        public static void Answering(DialogResult result, Action action)
        {
            var t = new System.Windows.Forms.Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    f.DialogResult = result;
            };
            t.Start();
            try { action(); }
            finally { t.Stop(); t.Dispose(); }
        }

        /// <summary>
        /// Runs open, which shows a modal T; act drives that form once it is up.
        /// </summary>
        public static void WithModal<T>(Action open, Action<T> act) where T : Form
        {
            var t = new System.Windows.Forms.Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (f == null || !f.Visible) return;
                t.Stop();
                Answering(DialogResult.OK, () => act(f));
                if (f.Visible) f.Close();
            };
            t.Start();
            try { open(); }
            finally { t.Stop(); t.Dispose(); }
        }

        public static frmMain Main(string file = "")
        {
            var f = new frmMain { initFile = file };
            f.Show();
            Application.DoEvents();
            return f;
        }

        public static void Close(Form f, DialogResult answer = DialogResult.No)
        {
            Answering(answer, () => { f.Close(); Pump(); });
        }

        /// <summary>
        /// How many pixels of the picture pass f.
        /// </summary>
        public static int Count(System.Drawing.Image img, Func<System.Drawing.Color, bool> f)
        {
            var b = (System.Drawing.Bitmap)img;
            int n = 0;
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                    if (f(b.GetPixel(x, y))) n++;
            return n;
        }

        public static void Pump(int ms = 100)
        {
            for (int i = 0; i < ms / 10; i++) { Application.DoEvents(); Thread.Sleep(10); }
        }
    }
}
