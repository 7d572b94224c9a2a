using System;
using System.Linq;

namespace flexsem
{
    /// <summary>
    /// The model header behind fsModelInfo*: time axis, layers and the mesh. Layer 0 is the
    /// deepest, nol - 1 the surface; layerType 0 gives dz in metres, 1 as fractions of the depth.
    /// Velocity points sit on the inner faces (the first nivf faces), so totNoUvf is nivf.
    /// </summary>
    internal class ModelInfo
    {
        public long startDT;
        public int dt, nt, nol = 1, layerType;
        public double[] dz = { 1 }, bathy = new double[0];
        public int[] ebli = new int[0];
        public Mesh2D mesh = new Mesh2D();
        public int[] fbli;
        public double[][] fdz;

        public long ts2DT(int ts) { return startDT + (long)ts * dt; }

        /// <summary>
        /// The step nearest to the date-time (0), at or before it (-1) or at or after it (1).
        /// </summary>
        public int findTimestep(long t, int roundFloorCeil)
        {
            if (dt == 0 || nt == 0) return 0;
            double s = (double)(t - startDT) / dt;
            int ts = (int)(roundFloorCeil < 0 ? Math.Floor(s) : roundFloorCeil > 0 ? Math.Ceiling(s) : Math.Round(s));
            return Math.Max(0, Math.Min(nt - 1, ts));
        }

        public int[] botlayerIdx()
        {
            int[] b = new int[ebli.Length];
            for (int e = 1; e < b.Length; e++) b[e] = b[e - 1] + nol - ebli[e - 1];
            return b;
        }

        public int totNoUPnts { get { return Enumerable.Range(0, mesh.nivf).Sum(f => nol - fbli[f]); } }

        public double[] layerDepth()
        {
            return Enumerable.Range(0, nol).Select(l => dz.Skip(l + 1).Sum() + dz[l] / 2).ToArray();
        }

        /// <summary>
        /// Thickness of layer l of a water column of the given depth whose bottom layer is bli:
        /// with dz in metres the bottom cell reaches down to the depth.
        /// </summary>
        public double thickness(int l, double depth, int bli)
        {
            if (layerType == 1) return dz[l] * depth;
            double rest = depth - dz.Skip(l + 1).Sum();
            return l == bli && depth > 0 && rest > 0 ? rest : dz[l];
        }

        /// <summary>
        /// Face bottom layers and layer thicknesses, from the element depths d.
        /// </summary>
        public void initFaces(double[] d)
        {
            Mesh2D m = mesh;
            fbli = new int[m.nvf];
            fdz = new double[m.nvf][];
            for (int f = 0; f < m.nvf; f++)
            {
                int e0 = m.vfe[2 * f], e1 = m.vfe[2 * f + 1];
                fbli[f] = e1 < 0 ? ebli[e0] : Math.Max(ebli[e0], ebli[e1]);
                double depth = e1 < 0 ? d[e0] : Math.Min(d[e0], d[e1]);
                fdz[f] = Enumerable.Range(fbli[f], nol - fbli[f]).Select(l => thickness(l, depth, fbli[f])).ToArray();
            }
        }

        /// <summary>
        /// A vertical mesh of a section: x along the line, y the depth downwards as negative
        /// values, one quad a cell of each crossed element, from its bottom layer up.
        /// </summary>
        public Mesh2D ise2VMesh(int[] ei, double[] x)
        {
            Mesh2D v = new Mesh2D();
            for (int k = 0; k < ei.Length; k++)
            {
                int e = ei[k];
                double top = 0;
                for (int l = nol - 1; l >= ebli[e]; l--)
                {
                    double bot = top - thickness(l, bathy[e], ebli[e]);
                    int n = v.non;
                    v.addNode(x[k], bot, 0, false); v.addNode(x[k + 1], bot, 0, false);
                    v.addNode(x[k + 1], top, 0, false); v.addNode(x[k], top, 0, false);
                    v.E.Insert(v.noe - (nol - 1 - l), new[] { n, n + 1, n + 2, n + 3 });
                    top = bot;
                }
            }
            v.init();
            return v;
        }

        public static string longDT2StrDT(long t)
        {
            return new DateTime(1970, 1, 1).AddSeconds(t).ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
