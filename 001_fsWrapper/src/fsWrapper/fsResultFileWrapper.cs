using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using flexsem;

namespace fsWrapper
{
    /// <summary>
    /// Result files (.emb, .nc) and meshes (.mesh), read by the flexsem.ResultFile behind the
    /// pointer. A date-time is a count of seconds since 1970-01-01 00:00:00.
    /// </summary>
    public partial class fsResultFileWrapper
    {
        public unsafe fsResultFileWrapper()
        {
            this.rf = (fsResultFile*)NativeMethods.alloc(new ResultFile());
        }

        unsafe ResultFile RF { get { return NativeMethods.get<ResultFile>(this.rf); } }

        public string filename { get { return RF.filename; } set { RF.filename = value; } }
        public int format { get { return RF.format; } }
        public string[] items { get { return RF.items; } }

        public void setFilename(string name, int format)
        {
            RF.filename = name;
            RF.format = format;
        }

        /// <summary>
        /// By the format set, else by the extension; 0 on success, a negative code otherwise.
        /// </summary>
        public unsafe int readHeader()
        {
            int r = RF.readHeader();
            if (r == 0)
                mInfo = new fsModelInfoWrapper((fsModelInfo*)NativeMethods.alloc(RF.mi));
            return r;
        }

        public string longDT2StrDT(long t) { return ModelInfo.longDT2StrDT(t); }

        public double strDT2LongDT(string s)
        {
            return (DateTime.ParseExact(s, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public string toString(int n) { return RF.toString(n); }

        public double[] readItemData(int itemNo, int ts)
        {
            return Array.ConvertAll(RF.read(itemNo, ts), v => (double)v);
        }

        bool is3D(int itemNo) { return RF.itemLen[itemNo] != RF.mi.mesh.noe; }

        // index of the cell of element e in layer l (-1: its bottom cell), -1 below its bottom;
        // an element outside the mesh (e < 0) has none
        int cell(int itemNo, int e, int l, int[] bli)
        {
            if (!is3D(itemNo) || e < 0) return e;
            int b = RF.mi.ebli[e];
            if (l < 0) return bli[e];
            return l < b || l >= RF.mi.nol ? -1 : bli[e] + l - b;
        }

        /// <summary>
        /// One value an element: a 2-D item as it is, a 3-D item's cells in layer layerNo (delVal
        /// below an element's bottom; -1 gives each element's bottom cell).
        /// </summary>
        public double[] readLayer(int itemNo, int ts, int layerNo)
        {
            float[] v = RF.read(itemNo, ts);
            int[] bli = RF.mi.botlayerIdx();
            return Enumerable.Range(0, RF.mi.mesh.noe).Select(e => { int c = cell(itemNo, e, layerNo, bli); return c < 0 ? delVal : (double)v[c]; }).ToArray();
        }

        /// <summary>
        /// The cells of the elements ei, each from its bottom layer up (a 2-D item's value for
        /// every cell), in the order of ise2VMesh's elements.
        /// </summary>
        public double[] readItemData(int itemNo, int ts, int[] ei)
        {
            float[] v = RF.read(itemNo, ts);
            int[] bli = RF.mi.botlayerIdx();
            var d = new List<double>();
            foreach (int e in ei)
                for (int l = RF.mi.ebli[e]; l < RF.mi.nol; l++)
                    d.Add(v[cell(itemNo, e, l, bli)]);
            return d.ToArray();
        }

        /// <summary>
        /// The values of element elemNo in layer layerNo from step first to step last (-1: the last).
        /// </summary>
        public double[] readTimeSeries(int itemNo, int elemNo, int layerNo, int first, int last)
        {
            if (last < 0) last = RF.mi.nt - 1;
            int c = cell(itemNo, elemNo, layerNo, RF.mi.botlayerIdx());
            return Enumerable.Range(first, Math.Max(0, last - first + 1)).Select(ts => c < 0 ? delVal : (double)RF.read(itemNo, ts)[c]).ToArray();
        }

        /// <summary>
        /// The values of the steps whose date-times lie within SDT..EDT, without delVal and values
        /// outside min..max, each with its step's date-time in dt. idx is the index of the value in
        /// the item's array at each step; -1 takes every value of each step. Gives the count.
        /// </summary>
        public int readTimeSeriesUET(int itemNo, long SDT, long EDT, out long[] dt, out double[] d, int idx, double min, double max)
        {
            var t = new List<long>();
            var v = new List<double>();
            for (int ts = 0; ts < RF.mi.nt; ts++)
            {
                long T = RF.mi.ts2DT(ts);
                if (T < SDT || T > EDT) continue;
                float[] a = RF.read(itemNo, ts);
                for (int i = idx < 0 ? 0 : idx; i < (idx < 0 ? a.Length : Math.Min(idx + 1, a.Length)); i++)
                    if (a[i] != delVal && a[i] >= min && a[i] <= max) { t.Add(T); v.Add(a[i]); }
            }
            dt = t.ToArray();
            d = v.ToArray();
            return d.Length;
        }

        /// <summary>
        /// The layer interpolated linearly from the element values (averaged to the nodes) to
        /// every pixel of the buffer, coloured in nColorLevels steps between zmin and zmax.
        /// </summary>
        public int readLayerAndInterpOnBitmap(int itemNo, int ts, int layerNo, byte[] buf, int w, int h, int nColorLevels,
            double xmin, double xmax, double ymin, double ymax, double zmin, double zmax, int[] pal)
        {
            double[] ev = readLayer(itemNo, ts, layerNo);
            Mesh2D m = RF.mi.mesh;
            double[] sum = new double[m.non], cnt = new double[m.non];
            for (int e = 0; e < m.noe; e++)
                if (ev[e] != delVal)
                    foreach (int n in m.E[e]) { sum[n] += ev[e]; cnt[n]++; }
            Raster r = new Raster(buf, w, h, xmin, xmax, ymin, ymax, pal);
            for (int e = 0; e < m.noe; e++)
            {
                if (ev[e] == delVal) continue;
                int[] el = m.E[e];
                for (int k = 1; k + 1 < el.Length; k++)
                {
                    int[] tri = { el[0], el[k], el[k + 1] };
                    r.triangle(tri.Select(n => m.nx[n]).ToArray(), tri.Select(n => m.ny[n]).ToArray(),
                        tri.Select(n => sum[n] / cnt[n]).ToArray(), z => r.colour(z, nColorLevels, zmin, zmax));
                }
            }
            return 0;
        }
    }
}
