using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace JLib
{
    /// <summary>
    /// Small helpers shared by the viewer and the chart library.
    /// </summary>
    public static class JTools
    {
        static double linA = 1, linB = 0; // lin(x) = linA * x + linB, set by initLin

        /// <summary>
        /// Ends a folder path with the directory separator.
        /// </summary>
        public static string padPath(string path)
        {
            if (path.EndsWith(Path.DirectorySeparatorChar.ToString()) || path.EndsWith("/") || path.EndsWith("\\"))
                return path;
            return path + Path.DirectorySeparatorChar;
        }

        public static double[] csv2doubleArr(string csv)
        {
            return csv.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => double.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
        }

        public static int[] csv2intArr(string csv)
        {
            return csv.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => int.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
        }

        public static bool IsNumeric(string s)
        {
            double d;
            return double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d);
        }

        /// <summary>
        /// Point in polygon by counting crossings of a ray to the right of the point.
        /// </summary>
        public static bool inPoly(double x, double y, double[] px, double[] py)
        {
            bool inside = false;
            for (int i = 0, j = px.Length - 1; i < px.Length; j = i++)
                if (((py[i] > y) != (py[j] > y)) && (x < (px[j] - px[i]) * (y - py[i]) / (py[j] - py[i]) + px[i]))
                    inside = !inside;
            return inside;
        }

        /// <summary>
        /// Sets the linear map that takes fromMin..fromMax onto toMin..toMax; lin applies it.
        /// </summary>
        public static void initLin(double fromMin, double fromMax, double toMin, double toMax)
        {
            linA = (fromMax == fromMin) ? 0 : (toMax - toMin) / (fromMax - fromMin);
            linB = toMin - linA * fromMin;
        }

        public static float lin(float x)
        {
            return (float)(linA * x + linB);
        }

        /// <summary>
        /// Finds a switch such as "-i3" in args and gives its value ("3") in value.
        /// </summary>
        public static bool parseArgs(string[] args, string sw, ref string value)
        {
            foreach (string a in args)
                if (a.StartsWith(sw))
                {
                    value = a.Substring(sw.Length);
                    return true;
                }
            return false;
        }

        /// <summary>
        /// A date-time held as seconds since 1970-01-01 00:00:00.
        /// </summary>
        public static DateTime cDate2Date(long seconds)
        {
            return new DateTime(1970, 1, 1).AddSeconds(seconds);
        }

        /// <summary>
        /// Runs exe with args in workFolder and waits (timeoutMs -1: without limit); gives the exit
        /// code, or -1 when it did not end in time.
        /// </summary>
        public static int runShell(string exe, string args, bool showWindow, int timeoutMs, string workFolder)
        {
            ProcessStartInfo psi = new ProcessStartInfo(exe, "\"" + args + "\"");
            psi.UseShellExecute = false;
            psi.CreateNoWindow = !showWindow;
            psi.WorkingDirectory = workFolder;
            using (Process p = Process.Start(psi))
            {
                if (!p.WaitForExit(timeoutMs))
                    return -1;
                return p.ExitCode;
            }
        }

        /// <summary>
        /// Nice tick values covering min..max with about nTicks ticks; dec gives the decimals to show.
        /// </summary>
        public static double[] looseLabel(double min, double max, int nTicks, ref int dec)
        {
            double range = niceNum(max - min, false);
            double d = niceNum(range / Math.Max(nTicks - 1, 1), true);
            double graphMin = Math.Floor(min / d) * d, graphMax = Math.Ceiling(max / d) * d;
            dec = Math.Max(-(int)Math.Floor(Math.Log10(d)), 0);
            int n = (int)Math.Round((graphMax - graphMin) / d) + 1;
            double[] ticks = new double[n];
            for (int i = 0; i < n; i++)
                ticks[i] = Math.Round(graphMin + i * d, dec + 1);
            return ticks;
        }

        static double niceNum(double x, bool round)
        {
            if (x <= 0) return 1;
            double e = Math.Floor(Math.Log10(x)), f = x / Math.Pow(10, e), nf;
            if (round)
                nf = f < 1.5 ? 1 : f < 3 ? 2 : f < 7 ? 5 : 10;
            else
                nf = f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10;
            return nf * Math.Pow(10, e);
        }

        public static void disableAllCtrlAndShowHourGlass(Form f)
        {
            foreach (Control c in f.Controls)
                c.Enabled = false;
            f.Cursor = Cursors.WaitCursor;
        }

        public static void enbleAllCtrlAndShowDefaultCursor(Form f)
        {
            foreach (Control c in f.Controls)
                c.Enabled = true;
            f.Cursor = Cursors.Default;
        }
    }
}
