/*
 * Writes small test inputs into one shared temp folder: a text mesh, binary .emb results, a NetCDF
 * copy made by ncgen, and a coastline shapefile. Every writer builds its file from the same static
 * arrays, so all the files describe the same nine-node, eight-triangle square. Each call
 * overwrites its file by name, so tests that reuse a name depend on running one after another, and
 * the assembly attribute turns parallel test runs off.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace fsViewer.Tests
{
    /// <summary>
    /// Small made-up files: a 2 x 2 square mesh of 8 triangles (nodes 0..8 row by row, node 4 the
    /// inner one, nodes 5 and 8 on open boundary 1), and result files on it.
    /// </summary>
    static class Fixtures
    {
        /// <summary>
        /// The same folder is used across runs, and old files stay until they are overwritten.
        /// </summary>
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "fsViewerTests");
        /// <summary>
        /// Node n lies at (X[n], Y[n]), so node 4, the inner node, is at (1, 1).
        /// </summary>
        public static readonly double[] X = { 0, 1, 2, 0, 1, 2, 0, 1, 2 }, Y = { 0, 0, 0, 1, 1, 1, 2, 2, 2 };
        public static readonly int[] NodeType = { 99, 99, 99, 99, 0, 1, 99, 99, 1 };
        /// <summary>
        /// Element e uses En[3e], En[3e+1] and En[3e+2]. For example, element 0 is nodes 0, 1, 4,
        /// at (0,0), (1,0), (1,1).
        /// </summary>
        public static readonly int[] En = { 0, 1, 4, 0, 4, 3, 1, 2, 5, 1, 5, 4, 3, 4, 7, 3, 7, 6, 4, 5, 8, 4, 8, 7 };
        public const long StartDT = 1577836800; // 2020-01-01 00:00:00
        public const int Noe = 8, Nol = 2, Nt = 3, Dt = 3600;
        public static readonly int[] Ebli = { 0, 0, 0, 0, 1, 1, 1, 1 };   // 12 cells
        public static readonly double[] Bathy = { 10, 10, 10, 10, 4, 4, 4, 4 };

        static Fixtures() { Directory.CreateDirectory(Dir); }

        /// <summary>
        /// Overwrites any file of that name and gives back the full path.
        /// </summary>
        public static string File(string name, string text)
        {
            string p = Path.Combine(Dir, name);
            System.IO.File.WriteAllText(p, text);
            return p;
        }

        public static string Mesh(string name = "sq.mesh")
        {
            // The header gives the node count, then the element count. The coordinates are whole
            // numbers, so formatting them in the current culture never brings in a decimal
            // separator.
            var sb = new StringBuilder("9\t8\n");
            for (int n = 0; n < 9; n++) sb.Append(X[n] + "\t" + Y[n] + "\t" + NodeType[n] + "\n");
            for (int e = 0; e < Noe; e++) sb.Append(string.Join("\t", En.Skip(3 * e).Take(3)) + "\n");
            return File(name, sb.ToString());
        }

        /// <summary>
        /// An .emb file; each item's value at step ts, index i is ts * 100 + i, unless values gives it.
        /// </summary>
        public static string Emb(string name, int format, string[] items, int[] lengths, Func<int, int, int, float> values = null, int nol = Nol)
        {
            string p = Path.Combine(Dir, name);
            using (var w = new BinaryWriter(System.IO.File.Create(p)))
            {
                // StartDT is a long, so it takes 8 bytes; the other header values are 4-byte ints.
                w.Write(format); w.Write(StartDT); w.Write(Dt); w.Write(Nt); w.Write(nol); w.Write(0);
                // The first layer gets 6.0 and each further layer 2.0, so with nol 2 the layers
                // match the "dz = 6, 2" of ResultNc.
                w.Write(6.0);
                for (int l = 1; l < nol; l++) w.Write(2.0);
                // The node count and element count come next, then 3 as the node count of every
                // element.
                w.Write(9); w.Write(Noe);
                foreach (double v in X) w.Write(v);
                foreach (double v in Y) w.Write(v);
                foreach (int v in NodeType) w.Write(v);
                for (int e = 0; e < Noe; e++) w.Write(3);
                foreach (int v in En) w.Write(v);
                foreach (double v in Bathy) w.Write(v);
                foreach (int v in Ebli) w.Write(v);
                w.Write(items.Length);
                // BinaryWriter.Write(string) puts a 7-bit-encoded length before the UTF-8 bytes of
                // each item name.
                for (int i = 0; i < items.Length; i++) { w.Write(items[i]); w.Write(lengths[i]); }
                // Time step is the outer loop, then item, then index. By default temp (item 1) at
                // step 2, index 5 is 205; a given values function receives (item, step, index).
                for (int ts = 0; ts < Nt; ts++)
                    for (int i = 0; i < items.Length; i++)
                        for (int k = 0; k < lengths[i]; k++)
                            w.Write(values != null ? values(i, ts, k) : (float)(ts * 100 + k));
            }
            return p;
        }

        public static string Result(string name = "res.emb")
        {
            // h has one value per element (8), while temp, u and v each have 12, one per cell.
            return Emb(name, 1, new[] { "h", "temp", "u", "v" }, new[] { Noe, 12, 12, 12 });
        }

        /// <summary>
        /// The same result as a NetCDF file, made with ncgen from CDL text.
        /// </summary>
        public static string ResultNc(string name = "res.nc")
        {
            // This uses the same ts * 100 + k formula as Emb, so h at step 1, element 3 is 103 in
            // both files. Only h and temp are written here, with no u or v.
            Func<int, int, string> series = (nt, len) => string.Join(", ", Enumerable.Range(0, nt).SelectMany(ts => Enumerable.Range(0, len).Select(k => (ts * 100 + k).ToString())));
            // The LL suffix makes startDT a 64-bit int in CDL, which the nc4 format written by
            // NcGen can hold. The UNLIMITED time dimension takes its length, 3, from the data.
            string cdl = "netcdf res {\ndimensions:\n time = UNLIMITED ;\n nol = 2 ;\n non = 9 ;\n noe = 8 ;\n nen = 24 ;\n ncell = 12 ;\n" +
                "variables:\n double dz(nol) ;\n double x(non) ;\n double y(non) ;\n int nodeType(non) ;\n int nonpe(noe) ;\n int en(nen) ;\n" +
                " double bathy(noe) ;\n int ebli(noe) ;\n float h(time, noe) ;\n float temp(time, ncell) ;\n" +
                "// global attributes:\n :format = 1 ;\n :startDT = " + StartDT + "LL ;\n :dt = " + Dt + " ;\n :layerType = 0 ;\n" +
                "data:\n dz = 6, 2 ;\n x = " + string.Join(", ", X) + " ;\n y = " + string.Join(", ", Y) + " ;\n nodeType = " + string.Join(", ", NodeType) + " ;\n" +
                " nonpe = 3, 3, 3, 3, 3, 3, 3, 3 ;\n en = " + string.Join(", ", En) + " ;\n bathy = " + string.Join(", ", Bathy) + " ;\n ebli = " + string.Join(", ", Ebli) + " ;\n" +
                " h = " + series(Nt, Noe) + " ;\n temp = " + series(Nt, 12) + " ;\n}\n";
            return NcGen(name, cdl);
        }

        /// <summary>
        /// A coastline shapefile of one land triangle (0,0), (1,0), (1,1).
        /// </summary>
        public static string Coast(string name = "coast.shp")
        {
            string shp = Path.Combine(Dir, name);
            // The ring repeats its first coordinate, because a LinearRing must be closed.
            var land = new NetTopologySuite.Geometries.Polygon(new NetTopologySuite.Geometries.LinearRing(new[] {
                new NetTopologySuite.Geometries.Coordinate(0, 0), new NetTopologySuite.Geometries.Coordinate(1, 0),
                new NetTopologySuite.Geometries.Coordinate(1, 1), new NetTopologySuite.Geometries.Coordinate(0, 0) }));
            NetTopologySuite.IO.Esri.Shapefile.WriteAllFeatures(new[] { new NetTopologySuite.Features.Feature(land, new NetTopologySuite.Features.AttributesTable { { "id", 1 } }) }, shp);
            return shp;
        }

        public static void InCulture(string name, Action act)
        {
            var old = System.Threading.Thread.CurrentThread.CurrentCulture;
            // For example, "de-DE" switches the decimal separator to a comma. The finally block
            // restores the old culture even when act throws.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(name);
            try { act(); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = old; }
        }

        public static string NcGen(string name, string cdl)
        {
            string cdlFile = File(Path.ChangeExtension(name, "cdl"), cdl), p = Path.Combine(Dir, name);
            // ncgen must be found on the PATH; -k nc4 asks it for a netCDF-4 file.
            var proc = Process.Start(new ProcessStartInfo("ncgen", "-k nc4 -o \"" + p + "\" \"" + cdlFile + "\"") { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is read to its end before waiting, because waiting first could stall
            // if ncgen filled the pipe.
            string err = proc.StandardError.ReadToEnd();
            proc.WaitForExit();
            // On failure, the assertion message is ncgen's own error text.
            Assert.True(proc.ExitCode == 0, err);
            return p;
        }
    }
}
