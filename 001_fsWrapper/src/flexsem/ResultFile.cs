/*
 * Reads the header of a result or mesh file into a ModelInfo plus an item list, then gives one
 * item's values at one time step. readHeader chooses the reader: a text mesh goes through
 * Mesh2D.parse, a .nc file through readNc, and anything else through the binary readEmb. readEmb
 * and readNc both end in setMesh, which builds the mesh and its face data from the arrays read.
 * read depends on what the header left behind (dataStart, itemLen, ncVarIds, mi.nt), so it needs a
 * successful readHeader first, and it reopens the file on every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace flexsem
{
    /// <summary>
    /// A result file behind fsResultFile*: .emb (binary), .nc (NetCDF) or .mesh (text, format
    /// 1000). readHeader fills mi; read gives an item's values at a step.
    /// </summary>
    internal class ResultFile
    {
        /// <summary>
        /// Names of the header variables in a NetCDF file. readNc reads these by name and skips
        /// them when it collects the items.
        /// </summary>
        static readonly string[] headerVars = { "dz", "x", "y", "nodeType", "nonpe", "en", "bathy", "ebli" };

        public string filename = "";
        public int format;
        public ModelInfo mi;
        public string[] items = new string[0];
        public int[] itemLen = new int[0];
        /// <summary>
        /// Byte offset in an .emb file where the step data begins. readEmb sets it and read seeks
        /// from it.
        /// </summary>
        long dataStart;
        /// <summary>
        /// NetCDF variable id of each item, in the same order as items. Only readNc sets it.
        /// </summary>
        int[] ncVarIds;

        /// <summary>
        /// 0 on success; -1 no such file, -2 malformed, -3 NetCDF failed.
        /// </summary>
        public int readHeader()
        {
            // Returns before anything is reset, so a missing file leaves the previous header in
            // place.
            if (!File.Exists(filename)) return -1;
            // Reset before reading, so a failed read does not leave the items of an earlier file.
            mi = new ModelInfo();
            items = new string[0];
            itemLen = new int[0];
            string ext = Path.GetExtension(filename).ToLowerInvariant();
            try
            {
                // Format 1000 is taken when the caller set it, or when the format is 0 and the
                // extension is .mesh. A mesh has no steps (nt 0), so read rejects every step for
                // it.
                if (format == 1000 || (format == 0 && ext == ".mesh"))
                {
                    format = 1000;
                    mi.nt = 0;
                    // ebli and bathy become zero arrays of one entry per element. initFaces runs
                    // only when parse returned 0, and parse's code is returned unchanged.
                    int r = mi.mesh.parse(File.ReadAllLines(filename));
                    mi.ebli = new int[mi.mesh.noe];
                    mi.bathy = new double[mi.mesh.noe];
                    if (r == 0) mi.initFaces(mi.bathy);
                    return r;
                }
                // Any other extension, including none, is read as binary .emb, even when a format
                // other than 0 or 1000 was set.
                if (ext == ".nc") return readNc();
                return readEmb();
            }
            catch (EndOfStreamException) { return -2; }
            catch (IOException) { return -2; }
            catch (ArgumentException) { return -2; }
            catch (InvalidOperationException) { return -3; }
            catch (DllNotFoundException) { return -3; }
        }

        /// <summary>
        /// Adds the nodes in order, then cuts the flat list en into elements: element e takes
        /// nonpe[e] entries starting at the running offset k. With nonpe {3, 4}, element 0 gets
        /// en[0..2] and element 1 gets en[3..6]. initFaces uses mi.bathy, so the caller must set
        /// bathy before calling this.
        /// </summary>
        void setMesh(double[] x, double[] y, int[] nt, int[] nonpe, int[] en)
        {
            for (int n = 0; n < x.Length; n++) mi.mesh.addNode(x[n], y[n], nt[n], false);
            for (int e = 0, k = 0; e < nonpe.Length; k += nonpe[e++])
                mi.mesh.E.Add(en.Skip(k).Take(nonpe[e]).ToArray());
            mi.mesh.init();
            mi.initFaces(mi.bathy);
        }

        /// <summary>
        /// The .emb layout, in read order: format, startDT (Int64), dt, nt, nol, layerType,
        /// dz[nol], non, noe, x[non], y[non], nodeType[non], nonpe[noe], en[sum of nonpe],
        /// bathy[noe], ebli[noe], the item count, then a length-prefixed name and an Int32 length
        /// for each item. The step data follows. format is overwritten with the value stored in the
        /// file.
        /// </summary>
        int readEmb()
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(filename)))
            {
                format = r.ReadInt32();
                mi.startDT = r.ReadInt64(); mi.dt = r.ReadInt32(); mi.nt = r.ReadInt32();
                mi.nol = r.ReadInt32(); mi.layerType = r.ReadInt32();
                // The counts are checked before they size any array, so a negative count gives -2
                // instead of an exception.
                if (mi.nol < 1 || mi.nt < 0) return -2;
                mi.dz = doubles(r, mi.nol);
                int non = r.ReadInt32(), noe = r.ReadInt32();
                if (non < 0 || noe < 0) return -2;
                double[] x = doubles(r, non), y = doubles(r, non);
                int[] nt = ints(r, non), nonpe = ints(r, noe), en = ints(r, nonpe.Sum());
                mi.bathy = doubles(r, noe);
                mi.ebli = ints(r, noe);
                int nItems = r.ReadInt32();
                items = new string[nItems]; itemLen = new int[nItems];
                for (int i = 0; i < nItems; i++) { items[i] = r.ReadString(); itemLen[i] = r.ReadInt32(); }
                // Recorded right after the item table. setMesh does not read from the stream.
                dataStart = r.BaseStream.Position;
                setMesh(x, y, nt, nonpe, en);
            }
            return 0;
        }

        /// <summary>
        /// Reads the format, startDT, dt and layerType attributes, and takes nol from the length of
        /// dz. Every variable that has two dimensions and is not a header variable becomes an item:
        /// its first dimension is time and its second gives the item's length.
        /// </summary>
        int readNc()
        {
            int nc;
            NetCdf.check(NetCdf.nc_open(filename, 0, out nc));
            try
            {
                format = (int)NetCdf.att(nc, "format");
                mi.startDT = NetCdf.att(nc, "startDT");
                mi.dt = (int)NetCdf.att(nc, "dt");
                mi.layerType = (int)NetCdf.att(nc, "layerType");
                mi.dz = NetCdf.doubles(nc, "dz");
                mi.nol = mi.dz.Length;
                int timeDim = -1, nvars;
                NetCdf.check(NetCdf.nc_inq_nvars(nc, out nvars));
                var ids = new List<int>();
                for (int v = 0; v < nvars; v++)
                {
                    string name = NetCdf.varName(nc, v);
                    int[] d = NetCdf.dims(nc, v);
                    if (headerVars.Contains(name) || d.Length != 2) continue;
                    ids.Add(v);
                    // If there are several items, the time dimension of the last one sets nt. With
                    // no items, nt is 0.
                    timeDim = d[0];
                }
                ncVarIds = ids.ToArray();
                items = ids.Select(v => NetCdf.varName(nc, v)).ToArray();
                itemLen = ids.Select(v => NetCdf.dimLen(nc, NetCdf.dims(nc, v)[1])).ToArray();
                mi.nt = timeDim >= 0 ? NetCdf.dimLen(nc, timeDim) : 0;
                mi.bathy = NetCdf.doubles(nc, "bathy");
                mi.ebli = NetCdf.ints(nc, "ebli");
                setMesh(NetCdf.doubles(nc, "x"), NetCdf.doubles(nc, "y"), NetCdf.ints(nc, "nodeType"), NetCdf.ints(nc, "nonpe"), NetCdf.ints(nc, "en"));
            }
            finally { NetCdf.nc_close(nc); }
            return 0;
        }

        static double[] doubles(BinaryReader r, int n)
        {
            double[] v = new double[n];
            for (int i = 0; i < n; i++) v[i] = r.ReadDouble();
            return v;
        }

        static int[] ints(BinaryReader r, int n)
        {
            int[] v = new int[n];
            for (int i = 0; i < n; i++) v[i] = r.ReadInt32();
            return v;
        }

        /// <summary>
        /// The values of item at step ts.
        /// </summary>
        public float[] read(int item, int ts)
        {
            // Rejects the call unless the item exists and ts lies in 0..nt-1.
            if (item < 0 || item >= items.Length || ts < 0 || ts >= mi.nt)
                throw new ArgumentOutOfRangeException("item " + item + ", step " + ts);
            float[] v = new float[itemLen[item]];
            if (format != 1000 && Path.GetExtension(filename).ToLowerInvariant() == ".nc")
            {
                int nc;
                NetCdf.check(NetCdf.nc_open(filename, 0, out nc));
                try
                {
                    // Reads one row of the item's variable: start {ts, 0}, count {1, length}.
                    NetCdf.check(NetCdf.nc_get_vara_float(nc, ncVarIds[item], new[] { (IntPtr)ts, IntPtr.Zero }, new[] { (IntPtr)1, (IntPtr)v.Length }, v));
                }
                finally { NetCdf.nc_close(nc); }
                return v;
            }
            using (BinaryReader r = new BinaryReader(File.OpenRead(filename)))
            {
                // Each step stores every item in order as 4-byte floats. With itemLen {10, 30},
                // step 2 of item 1 starts at dataStart + 4 × (2 × 40 + 10) = dataStart + 360.
                r.BaseStream.Seek(dataStart + 4L * ((long)ts * itemLen.Sum() + itemLen.Take(item).Sum()), SeekOrigin.Begin);
                for (int i = 0; i < v.Length; i++) v[i] = r.ReadSingle();
            }
            return v;
        }

        /// <summary>
        /// The header as text, at most n values of each array.
        /// </summary>
        public string toString(int n)
        {
            // Joins at most n values and adds ", ..." when there are more. The text is built from
            // mi and its mesh, so it needs a header read first.
            Func<IEnumerable<object>, string> list = a => string.Join(", ", a.Take(n)) + (a.Count() > n ? ", ..." : "");
            Mesh2D m = mi.mesh;
            StringBuilder sb = new StringBuilder();
            sb.Append("file = " + filename + "\n");
            sb.Append("format = " + format + "\n");
            sb.Append("startDT = " + ModelInfo.longDT2StrDT(mi.startDT) + "\n");
            sb.Append("dt = " + mi.dt + "\nnt = " + mi.nt + "\nnol = " + mi.nol + "\nlayerType = " + mi.layerType + "\n");
            sb.Append("dz = " + list(mi.dz.Cast<object>()) + "\n");
            sb.Append("non = " + m.non + "\nnoe = " + m.noe + "\n");
            sb.Append("x = " + list(m.nx.Cast<object>()) + "\ny = " + list(m.ny.Cast<object>()) + "\n");
            sb.Append("bathy = " + list(mi.bathy.Cast<object>()) + "\nebli = " + list(mi.ebli.Cast<object>()) + "\n");
            sb.Append("items = " + list(items.Select((s, i) => (object)(s + " (" + itemLen[i] + ")"))) + "\n");
            return sb.ToString();
        }
    }
}
