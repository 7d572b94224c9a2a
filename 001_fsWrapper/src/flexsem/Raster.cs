using System;

namespace flexsem
{
    /// <summary>
    /// Paints values onto a w x h buffer of 4 bytes a pixel, each pixel the 32-bit ARGB value as
    /// a Format32bppArgb bitmap holds it; row 0 is the top (ymax). Pixels without a value stay
    /// as they are (transparent in a new buffer).
    /// </summary>
    internal class Raster
    {
        readonly byte[] buf;
        public readonly int w, h;
        readonly double xmin, xmax, ymin, ymax;
        readonly int[] pal;

        public Raster(byte[] buf, int w, int h, double xmin, double xmax, double ymin, double ymax, int[] pal)
        {
            this.buf = buf; this.w = w; this.h = h; this.pal = pal;
            this.xmin = xmin; this.xmax = xmax; this.ymin = ymin; this.ymax = ymax;
        }

        public double x(int i) { return xmin + (i + 0.5) * (xmax - xmin) / w; }
        public double y(int j) { return ymax - (j + 0.5) * (ymax - ymin) / h; }
        public int col(double px) { return (int)Math.Floor((px - xmin) / (xmax - xmin) * w - 0.5); }
        public int row(double py) { return (int)Math.Floor((ymax - py) / (ymax - ymin) * h - 0.5); }

        /// <summary>
        /// Colour of level i of n, blended between the palette's stops as the chart's colour
        /// scale is.
        /// </summary>
        public int level(int i, int n)
        {
            i = Math.Max(0, Math.Min(n - 1, i));
            if (pal.Length == 1) return pal[0];
            int c1 = (int)Math.Floor((double)i * (pal.Length - 1) / n);
            double p1 = (double)c1 / (pal.Length - 1) * n, p2 = (c1 + 1.0) / (pal.Length - 1) * n;
            double k2 = (i - p1) / (p2 - p1), k1 = 1 - k2;
            int a = pal[c1], b = pal[c1 + 1], argb = 255 << 24;
            for (int s = 0; s < 24; s += 8)
                argb |= (int)(((a >> s) & 255) * k1 + ((b >> s) & 255) * k2) << s;
            return argb;
        }

        /// <summary>
        /// The colour of z in n equal steps between zmin and zmax.
        /// </summary>
        public int colour(double z, int n, double zmin, double zmax)
        {
            return level((int)Math.Floor((z - zmin) / (zmax - zmin) * n), n);
        }

        public void set(int i, int j, int argb)
        {
            if (i < 0 || j < 0 || i >= w || j >= h) return;
            int o = 4 * (j * w + i);
            buf[o] = (byte)argb; buf[o + 1] = (byte)(argb >> 8); buf[o + 2] = (byte)(argb >> 16); buf[o + 3] = (byte)(argb >> 24);
        }

        /// <summary>
        /// Paints the triangle a, b, c with values linearly interpolated from its corners.
        /// </summary>
        public void triangle(double[] px, double[] py, double[] v, Func<double, int> colourOf)
        {
            int i0 = Math.Max(0, col(Math.Min(px[0], Math.Min(px[1], px[2])))), i1 = Math.Min(w - 1, col(Math.Max(px[0], Math.Max(px[1], px[2]))) + 1);
            int j0 = Math.Max(0, row(Math.Max(py[0], Math.Max(py[1], py[2])))), j1 = Math.Min(h - 1, row(Math.Min(py[0], Math.Min(py[1], py[2]))) + 1);
            double det = (py[1] - py[2]) * (px[0] - px[2]) + (px[2] - px[1]) * (py[0] - py[2]);
            if (det == 0) return;
            for (int j = j0; j <= j1; j++)
                for (int i = i0; i <= i1; i++)
                {
                    double X = x(i), Y = y(j);
                    double l0 = ((py[1] - py[2]) * (X - px[2]) + (px[2] - px[1]) * (Y - py[2])) / det;
                    double l1 = ((py[2] - py[0]) * (X - px[2]) + (px[0] - px[2]) * (Y - py[2])) / det;
                    double l2 = 1 - l0 - l1;
                    if (l0 < -1e-12 || l1 < -1e-12 || l2 < -1e-12) continue;
                    set(i, j, colourOf(l0 * v[0] + l1 * v[1] + l2 * v[2]));
                }
        }
    }
}
