// Stand-in for the ALGLIB numerical library, which is not served here: only the members that
// JChart.contourPlot calls, written from those calls. Inverse-distance weighting (modified
// Shepard within a radius) and a bicubic (Catmull-Rom Hermite) spline through grid values.
using System;

public class alglib
{
    public class idwinterpolant
    {
        internal double[,] xy;
        internal int n, nx;
        internal double r;
    }

    /// <summary>
    /// IDW model of the n rows of xy (nx coordinates, then the value) with radius r.
    /// </summary>
    public static void idwbuildmodifiedshepardr(double[,] xy, int n, int nx, double r, out idwinterpolant z)
    {
        z = new idwinterpolant() { xy = xy, n = n, nx = nx, r = r };
    }

    /// <summary>
    /// Weighted mean of the points within the radius, weights ((r - d) / (r d))^2; where no point
    /// lies within the radius, plain inverse-square-distance weights over all points.
    /// </summary>
    public static double idwcalc(idwinterpolant z, double[] x)
    {
        double sw = 0, swv = 0, swAll = 0, swvAll = 0;
        for (int i = 0; i < z.n; i++)
        {
            double d2 = 0;
            for (int k = 0; k < z.nx; k++)
                d2 += (z.xy[i, k] - x[k]) * (z.xy[i, k] - x[k]);
            double d = Math.Sqrt(d2), v = z.xy[i, z.nx];
            if (d == 0) return v;
            if (d < z.r)
            {
                double w = Math.Pow((z.r - d) / (z.r * d), 2);
                sw += w; swv += w * v;
            }
            swAll += 1 / d2; swvAll += v / d2;
        }
        return sw > 0 ? swv / sw : swvAll / swAll;
    }

    public class spline2d
    {
        public class spline2dinterpolant
        {
            internal double[] x, y;
            internal double[,] f;
        }

        /// <summary>
        /// Bicubic spline through f[i, j], the value at (x[j], y[i]); m rows (y), n columns (x).
        /// </summary>
        public static void spline2dbuildbicubic(double[] x, double[] y, double[,] f, int m, int n, spline2dinterpolant c)
        {
            c.x = x; c.y = y; c.f = f;
        }

        public static double spline2dcalc(spline2dinterpolant c, double x, double y)
        {
            int n = c.x.Length, m = c.y.Length;
            int j = interval(c.x, x), i = interval(c.y, y);
            double tx = n > 1 ? (x - c.x[j]) / (c.x[j + 1] - c.x[j]) : 0;
            double ty = m > 1 ? (y - c.y[i]) / (c.y[i + 1] - c.y[i]) : 0;
            double[] col = new double[4];
            for (int k = -1; k <= 2; k++)
            {
                int ii = Math.Max(0, Math.Min(m - 1, i + k));
                col[k + 1] = hermite(v(c, ii, j - 1), v(c, ii, j), v(c, ii, j + 1), v(c, ii, j + 2), tx);
            }
            return hermite(col[0], col[1], col[2], col[3], ty);
        }

        static double v(spline2dinterpolant c, int i, int j)
        {
            return c.f[i, Math.Max(0, Math.Min(c.x.Length - 1, j))];
        }

        static int interval(double[] a, double t)
        {
            int i = 0;
            while (i < a.Length - 2 && t > a[i + 1]) i++;
            return i;
        }

        // Catmull-Rom segment between p1 and p2.
        static double hermite(double p0, double p1, double p2, double p3, double t)
        {
            return p1 + 0.5 * t * (p2 - p0 + t * (2 * p0 - 5 * p1 + 4 * p2 - p3 + t * (3 * (p1 - p2) + p3 - p0)));
        }
    }
}
