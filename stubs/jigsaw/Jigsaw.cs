// Stand-in for the JIGSAW mesher (jigsaw64r.exe), an outside program that is not to be had here:
// it reads the .jig options file that jigsawAPI.runJigsaw writes (GEOM_FILE and MESH_FILE; other
// options are passed over), takes the POINT and EDGE2 blocks of the GEOM file (an outer ring, then
// the island rings) and writes MESH_FILE with the same points, in the same order, and a TRIA3
// block of triangles that fill the outer ring less the islands: ear clipping with the islands
// bridged in, then edge flips towards Delaunay that keep the ring edges. No points are added.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Main reads the options, and readGeom fills the shared X and Y arrays, which area, cross and
/// inCircle need before they run. toRings then orients the rings, earClip bridges and clips them,
/// and flip improves the triangles. Any failure prints the message to standard error and exits with
/// code 1. The real JIGSAW refines the mesh by inserting new vertices to meet its size-function and
/// quality options. Here the mesh has exactly the input points, so triangle size and shape follow
/// only the given boundary.
/// </summary>
static class Jigsaw
{
    static double[] X, Y;

    static int Main(string[] args)
    {
        try
        {
            var opt = File.ReadAllLines(args[0]).Where(l => l.Contains("=")).Select(l => l.Split(new[] { '=' }, 2))
                .ToDictionary(kv => kv[0].Trim(), kv => kv[1].Trim());
            List<int[]> edges = readGeom(opt["GEOM_FILE"]);
            List<List<int>> rings = toRings(edges);
            List<int[]> tris = flip(earClip(rings), edges);
            var sb = new StringBuilder("# mesh written by the jigsaw stand-in\nMSHID=3;EUCLIDEAN-MESH\nNDIMS=2\nPOINT=" + X.Length + "\n");
            for (int i = 0; i < X.Length; i++)
                sb.Append(X[i].ToString("R", CultureInfo.InvariantCulture) + ";" + Y[i].ToString("R", CultureInfo.InvariantCulture) + ";0\n");
            sb.Append("TRIA3=" + tris.Count + "\n");
            foreach (int[] t in tris)
                sb.Append(t[0] + ";" + t[1] + ";" + t[2] + ";0\n");
            File.WriteAllText(opt["MESH_FILE"], sb.ToString());
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("jigsaw stand-in: " + e.Message);
            return 1;
        }
    }

    static List<int[]> readGeom(string file)
    {
        string[] lines = File.ReadAllLines(file).Where(l => l.Trim() != "" && !l.StartsWith("#")).ToArray();
        var edges = new List<int[]>();
        for (int i = 0; i < lines.Length; i++)
        {
            string[] kv = lines[i].Split('=', ';');
            if (kv[0] != "POINT" && kv[0] != "EDGE2") continue;
            int n = int.Parse(kv[1]);
            string[][] rows = lines.Skip(i + 1).Take(n).Select(l => l.Split(';')).ToArray();
            if (rows.Length != n) throw new InvalidDataException(kv[0] + " block is short");
            if (kv[0] == "POINT")
            {
                X = rows.Select(r => double.Parse(r[0], CultureInfo.InvariantCulture)).ToArray();
                Y = rows.Select(r => double.Parse(r[1], CultureInfo.InvariantCulture)).ToArray();
            }
            else
                edges = rows.Select(r => new[] { int.Parse(r[0]), int.Parse(r[1]) }).ToList();
            i += n;
        }
        if (X == null || X.Length < 3 || edges.Count < 3) throw new InvalidDataException("no polygon");
        return edges;
    }

    // the closed rings of the edges, outer ring first, outer anticlockwise and islands clockwise
    static List<List<int>> toRings(List<int[]> edges)
    {
        var next = edges.ToDictionary(e => e[0], e => e[1]);
        var rings = new List<List<int>>();
        var seen = new HashSet<int>();
        foreach (int[] e in edges)
        {
            if (seen.Contains(e[0])) continue;
            var r = new List<int>();
            for (int p = e[0]; seen.Add(p); p = next[p]) r.Add(p);
            if (r.Count < 3) throw new InvalidDataException("ring with fewer than 3 points");
            if ((area(r) > 0) != (rings.Count == 0)) r.Reverse();
            rings.Add(r);
        }
        return rings;
    }

    static double area(List<int> r)
    {
        double s = 0;
        for (int i = 0; i < r.Count; i++)
        {
            int a = r[i], b = r[(i + 1) % r.Count];
            s += X[a] * Y[b] - X[b] * Y[a];
        }
        return s / 2;
    }

    static double cross(int o, int a, int b) { return (X[a] - X[o]) * (Y[b] - Y[o]) - (Y[a] - Y[o]) * (X[b] - X[o]); }

    static bool segmentsCross(int a, int b, int c, int d)
    {
        if (a == c || a == d || b == c || b == d) return false;
        return cross(a, b, c) * cross(a, b, d) < 0 && cross(c, d, a) * cross(c, d, b) < 0;
    }

    // joins each island to the outer ring by a bridge to the nearest visible point
    static List<int> bridge(List<List<int>> rings)
    {
        var poly = new List<int>(rings[0]);
        var allEdges = rings.SelectMany(r => r.Select((p, i) => new[] { p, r[(i + 1) % r.Count] })).ToList();
        foreach (List<int> hole in rings.Skip(1).OrderByDescending(h => h.Max(p => X[p])))
        {
            int mi = hole.IndexOf(hole.OrderByDescending(p => X[p]).First()), m = hole[mi];
            int best = -1;
            double bestD = double.MaxValue;
            for (int k = 0; k < poly.Count; k++)
            {
                int p = poly[k];
                double d = Math.Pow(X[p] - X[m], 2) + Math.Pow(Y[p] - Y[m], 2);
                if (d < bestD && !allEdges.Any(e => segmentsCross(m, p, e[0], e[1])))
                {
                    bestD = d;
                    best = k;
                }
            }
            if (best < 0) throw new InvalidDataException("island cannot be joined");
            var ins = new List<int>();
            for (int i = 0; i <= hole.Count; i++) ins.Add(hole[(mi + i) % hole.Count]);
            ins.Add(poly[best]);
            allEdges.Add(new[] { m, poly[best] });
            poly.InsertRange(best + 1, ins);
        }
        return poly;
    }

    static bool inTriangle(int p, int a, int b, int c)
    {
        return cross(a, b, p) >= 0 && cross(b, c, p) >= 0 && cross(c, a, p) >= 0;
    }

    static List<int[]> earClip(List<List<int>> rings)
    {
        List<int> poly = bridge(rings);
        var tris = new List<int[]>();
        int guard = poly.Count * poly.Count;
        while (poly.Count > 3 && guard-- > 0)
        {
            for (int i = 0; i < poly.Count; i++)
            {
                int a = poly[(i + poly.Count - 1) % poly.Count], b = poly[i], c = poly[(i + 1) % poly.Count];
                if (cross(a, b, c) <= 0) continue;
                bool ear = true;
                for (int k = 0; k < poly.Count && ear; k++)
                {
                    int p = poly[k];
                    if (p != a && p != b && p != c && inTriangle(p, a, b, c)) ear = false;
                }
                if (!ear) continue;
                tris.Add(new[] { a, b, c });
                poly.RemoveAt(i);
                break;
            }
        }
        if (poly.Count != 3) throw new InvalidDataException("polygon cannot be triangulated");
        tris.Add(poly.ToArray());
        return tris;
    }

    static bool inCircle(int a, int b, int c, int d)
    {
        double ax = X[a] - X[d], ay = Y[a] - Y[d], bx = X[b] - X[d], by = Y[b] - Y[d], cx = X[c] - X[d], cy = Y[c] - Y[d];
        return (ax * ax + ay * ay) * (bx * cy - cx * by) - (bx * bx + by * by) * (ax * cy - cx * ay) + (cx * cx + cy * cy) * (ax * by - bx * ay) > 1e-12;
    }

    // Lawson flips of the edges that are not ring edges, until every such edge is Delaunay
    static List<int[]> flip(List<int[]> tris, List<int[]> ringEdges)
    {
        var fixedEdges = new HashSet<long>(ringEdges.Select(e => key(e[0], e[1])));
        for (int pass = 0; pass < 100; pass++)
        {
            bool flipped = false;
            for (int t = 0; t < tris.Count; t++)
                for (int k = 0; k < 3; k++)
                {
                    int a = tris[t][k], b = tris[t][(k + 1) % 3], c = tris[t][(k + 2) % 3];
                    if (fixedEdges.Contains(key(a, b))) continue;
                    int u = tris.FindIndex(s => s != tris[t] && s.Contains(a) && s.Contains(b));
                    if (u < 0) continue;
                    int d = tris[u].First(p => p != a && p != b);
                    if (!inCircle(a, b, c, d) || cross(c, d, a) * cross(c, d, b) >= 0) continue;
                    tris[t] = new[] { c, a, d };
                    tris[u] = new[] { d, b, c };
                    flipped = true;
                    break;
                }
            if (!flipped) break;
        }
        return tris;
    }

    static long key(int a, int b) { return ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b); }
}
