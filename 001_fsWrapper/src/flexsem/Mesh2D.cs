/*
 * Holds a 2-D mesh as editable lists X, Y, T and E. init rebuilds flat arrays from those lists:
 * node copies, element offsets, centroids, faces, Voronoi points and face angles. An edit either
 * calls init at once (reInit true) or leaves the derived arrays behind the lists until a later
 * init, so batch edits pass false and finish with one init. Faces are numbered inner first, so
 * face indices below nivf are shared by two elements, and anglesVF covers only those. The
 * optimisers move nodes in X and Y and then run init; Voronoi points set by hand survive in
 * movedVoronoi until a node or element is deleted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace flexsem
{
    /// <summary>
    /// The 2-D mesh behind fsMesh2D*: nodes, elements (triangles and quads, 0-based) and every
    /// array derived from them by init. Voronoi point of a triangle: its circumcentre; of a quad:
    /// the mean of the circumcentres of its triangles (0,1,2) and (0,2,3), which for a rectangle
    /// is its centre. The mesh is orthogonal when every anglesVF is below orthoTolerance degrees.
    /// </summary>
    internal class Mesh2D
    {
        /// <summary>
        /// Limit in degrees for isOrthogonal; an angle is how far the line joining two Voronoi
        /// points deviates from perpendicular to their shared face.
        /// </summary>
        public const double orthoTolerance = 1.0;

        public List<double> X = new List<double>(), Y = new List<double>();
        public List<int> T = new List<int>();
        public List<int[]> E = new List<int[]>();
        /// <summary>
        /// Voronoi points set through updateVoronoiCoor, keyed by element number; init uses them in
        /// place of the computed point, and deletions clear them because element numbers shift.
        /// </summary>
        Dictionary<int, double[]> movedVoronoi = new Dictionary<int, double[]>();

        /// <summary>
        /// Filled by init and out of date after edits made with reInit false: node copies, element
        /// centroids, face midpoints, lengths and unit normals, Voronoi points and inner-face
        /// angles.
        /// </summary>
        public double[] nx, ny, ex, ey, vfx, vfy, vfl, vfxN, vfyN, vorX, vorY, anglesVF;
        /// <summary>
        /// Element e's nodes and faces sit in en and evf from offset eni[e], nonpe[e] of them; vfn
        /// and vfe hold two entries per face, and vfe's second entry is -1 at a boundary face.
        /// </summary>
        public int[] nt, nonpe, en, eni, vfn, vfe, vft, evf, nivfpe;
        public bool[] eIsAcute;
        public int nvf, nivf;

        /// <summary>
        /// The counts come from the editable lists, so they reflect edits before init has run.
        /// </summary>
        public int non { get { return X.Count; } }
        public int noe { get { return E.Count; } }

        public int init()
        {
            // Snapshots of the lists; updateNodeCoor writes both, while the optimisers write only
            // X and Y and then rerun init.
            nx = X.ToArray(); ny = Y.ToArray(); nt = T.ToArray();
            int ne = E.Count;
            // An element with negative shoelace area is reversed in place, so every element runs
            // anticlockwise, which the outward-normal rule below relies on.
            foreach (int[] el in E)
                if (area(el) < 0) Array.Reverse(el);
            nonpe = E.Select(el => el.Length).ToArray();
            eni = new int[ne];
            // Prefix sum of node counts: element sizes 3, 4, 3 give eni 0, 3, 7.
            for (int e = 1; e < ne; e++) eni[e] = eni[e - 1] + nonpe[e - 1];
            en = E.SelectMany(el => el).ToArray();
            ex = E.Select(el => el.Average(n => nx[n])).ToArray();
            ey = E.Select(el => el.Average(n => ny[n])).ToArray();

            // faces: the edges in the order they are first met, inner faces first
            var key2face = new Dictionary<long, List<int>>();
            var faceKeys = new List<long>();
            for (int e = 0; e < ne; e++)
                for (int k = 0; k < nonpe[e]; k++)
                {
                    // One key per edge whatever its direction, so both elements sharing an edge
                    // add their (element, local edge) pairs to the same list.
                    long key = edgeKey(E[e][k], E[e][(k + 1) % nonpe[e]]);
                    List<int> l;
                    if (!key2face.TryGetValue(key, out l)) { key2face[key] = l = new List<int>(); faceKeys.Add(key); }
                    l.Add(e); l.Add(k);
                }
            // A list with more than two entries holds at least two pairs, which marks an inner
            // face; inner faces go first in first-met order, then boundary faces.
            var order = faceKeys.Where(k => key2face[k].Count > 2).Concat(faceKeys.Where(k => key2face[k].Count <= 2)).ToList();
            nvf = order.Count;
            nivf = order.Count(k => key2face[k].Count > 2);
            vfn = new int[2 * nvf]; vfe = new int[2 * nvf]; vft = new int[nvf];
            vfx = new double[nvf]; vfy = new double[nvf]; vfl = new double[nvf]; vfxN = new double[nvf]; vfyN = new double[nvf];
            var elemFaces = new List<int>[ne];
            for (int e = 0; e < ne; e++) elemFaces[e] = new List<int>();
            for (int f = 0; f < nvf; f++)
            {
                List<int> l = key2face[order[f]];
                // The face's nodes follow the first element's direction, so a to b runs
                // anticlockwise around e0.
                int e0 = l[0], k0 = l[1], a = E[e0][k0], b = E[e0][(k0 + 1) % nonpe[e0]];
                vfn[2 * f] = a; vfn[2 * f + 1] = b;
                vfe[2 * f] = e0; vfe[2 * f + 1] = l.Count > 2 ? l[2] : -1;
                // Inner faces get type 0. A boundary face takes its nodes' shared type when that
                // lies between 1 and 98, otherwise 99: types 5 and 5 give 5, types 5 and 0 give
                // 99.
                vft[f] = l.Count > 2 ? 0 : (nt[a] == nt[b] && nt[a] > 0 && nt[a] < 99 ? nt[a] : 99);
                vfx[f] = (nx[a] + nx[b]) / 2; vfy[f] = (ny[a] + ny[b]) / 2;
                vfl[f] = Math.Sqrt(Math.Pow(nx[b] - nx[a], 2) + Math.Pow(ny[b] - ny[a], 2));
                // anticlockwise ring: (dy, -dx) points out of the first element
                vfxN[f] = (ny[b] - ny[a]) / vfl[f]; vfyN[f] = -(nx[b] - nx[a]) / vfl[f];
                // Every element in the list records the face, so an inner face appears in both
                // elements' face lists.
                for (int i = 0; i < l.Count; i += 2) elemFaces[l[i]].Add(f);
            }
            nivfpe = new int[ne];
            // Sized like en because an element has as many edges as nodes.
            evf = new int[en.Length];
            for (int e = 0; e < ne; e++)
            {
                // Puts each element's inner faces before its boundary faces; nivfpe counts the
                // inner ones.
                var fs = elemFaces[e].Where(f => f < nivf).Concat(elemFaces[e].Where(f => f >= nivf)).ToArray();
                nivfpe[e] = fs.Count(f => f < nivf);
                Array.Copy(fs, 0, evf, eni[e], fs.Length);
            }
            vorX = new double[ne]; vorY = new double[ne]; eIsAcute = new bool[ne];
            for (int e = 0; e < ne; e++)
            {
                double[] c;
                // A Voronoi point set by hand replaces the computed one.
                if (!movedVoronoi.TryGetValue(e, out c)) c = voronoi(E[e]);
                vorX[e] = c[0]; vorY[e] = c[1];
            }
            return initAngles();
        }

        /// <summary>
        /// Refreshes the acute flags and face angles from the current Voronoi points without
        /// rebuilding faces, so the face arrays must still match E.
        /// </summary>
        int initAngles()
        {
            for (int e = 0; e < noe; e++)
                eIsAcute[e] = inElem(e, vorX[e], vorY[e]);
            anglesVF = new double[nivf];
            for (int f = 0; f < nivf; f++)
            {
                int a = vfn[2 * f], b = vfn[2 * f + 1], e0 = vfe[2 * f], e1 = vfe[2 * f + 1];
                double ux = vorX[e1] - vorX[e0], uy = vorY[e1] - vorY[e0], wx = nx[b] - nx[a], wy = ny[b] - ny[a];
                double lu = Math.Sqrt(ux * ux + uy * uy);
                // Computes asin of |u·w| / (|u||w|), the deviation of the Voronoi link u from the
                // face normal. For u=(1,1) and w=(0,2) this is asin(0.707), which is 45; a
                // perpendicular link gives 0. Coincident Voronoi points also give 0, and Min keeps
                // rounding from pushing the ratio past 1.
                anglesVF[f] = lu <= 1e-9 * vfl[f] ? 0 : Math.Asin(Math.Min(1, Math.Abs(ux * wx + uy * wy) / (lu * vfl[f]))) * 180 / Math.PI;
            }
            return 0;
        }

        /// <summary>
        /// The smaller node number goes in the high 32 bits and the larger in the low 32, so (3,7)
        /// and (7,3) both give 3&lt;&lt;32 | 7.
        /// </summary>
        static long edgeKey(int a, int b) { return ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b); }

        /// <summary>
        /// Shoelace formula over the editable lists, positive for anticlockwise order: (0,0),
        /// (1,0), (0,1) gives 0.5.
        /// </summary>
        double area(int[] el)
        {
            double s = 0;
            for (int k = 0; k < el.Length; k++)
            {
                int a = el[k], b = el[(k + 1) % el.Length];
                s += X[a] * Y[b] - X[b] * Y[a];
            }
            return s / 2;
        }

        /// <summary>
        /// Works relative to node a; d is twice the cross product of the edge vectors. Collinear
        /// nodes return the centroid instead of dividing by zero. For (0,0), (2,0), (0,2), d is 8
        /// and the centre is (1,1).
        /// </summary>
        double[] circumcentre(int a, int b, int c)
        {
            double ax = X[a], ay = Y[a], bx = X[b] - ax, by = Y[b] - ay, cx = X[c] - ax, cy = Y[c] - ay;
            double d = 2 * (bx * cy - by * cx);
            if (d == 0) return new[] { (X[a] + X[b] + X[c]) / 3, (Y[a] + Y[b] + Y[c]) / 3 };
            double b2 = bx * bx + by * by, c2 = cx * cx + cy * cy;
            return new[] { ax + (cy * b2 - by * c2) / d, ay + (bx * c2 - cx * b2) / d };
        }

        double[] voronoi(int[] el)
        {
            double[] c = circumcentre(el[0], el[1], el[2]);
            if (el.Length == 3) return c;
            double[] c2 = circumcentre(el[0], el[2], el[3]);
            return new[] { (c[0] + c2[0]) / 2, (c[1] + c2[1]) / 2 };
        }

        /// <summary>
        /// Even-odd ray casting: each polygon edge crossed by a ray going right from (x, y) flips
        /// the result.
        /// </summary>
        public bool inElem(int e, double x, double y)
        {
            int[] el = E[e];
            bool inside = false;
            for (int i = 0, j = el.Length - 1; i < el.Length; j = i++)
                if (((Y[el[i]] > y) != (Y[el[j]] > y)) && (x < (X[el[j]] - X[el[i]]) * (y - Y[el[i]]) / (Y[el[j]] - Y[el[i]]) + X[el[i]]))
                    inside = !inside;
            return inside;
        }

        /// <summary>
        /// Linear scan that returns the lowest-numbered element containing the point, or -1 when
        /// none does.
        /// </summary>
        public int pointElem(double x, double y)
        {
            for (int e = 0; e < noe; e++)
                if (inElem(e, x, y)) return e;
            return -1;
        }

        /// <summary>
        /// Each element gets the largest angle among its inner faces; an element with none keeps 0.
        /// </summary>
        public double[] anglesVFMaxPerElem()
        {
            double[] m = new double[noe];
            for (int f = 0; f < nivf; f++)
                for (int i = 0; i < 2; i++)
                    m[vfe[2 * f + i]] = Math.Max(m[vfe[2 * f + i]], anglesVF[f]);
            return m;
        }

        /// <summary>
        /// A mesh without inner faces counts as orthogonal, since All over an empty array is true.
        /// </summary>
        public bool isOrthogonal { get { return anglesVF.All(a => a < orthoTolerance); } }

        /// <summary>
        /// For each node the faces that touch it, sorted by their direction around the node.
        /// </summary>
        public int[][] nodevf()
        {
            // Faces are sorted by Atan2 of the direction to their other node, anticlockwise from
            // just past the negative x axis.
            var l = Enumerable.Range(0, non).Select(i => new List<int>()).ToArray();
            for (int f = 0; f < nvf; f++) { l[vfn[2 * f]].Add(f); l[vfn[2 * f + 1]].Add(f); }
            return l.Select((fs, n) => fs.OrderBy(f =>
            {
                int o = vfn[2 * f] == n ? vfn[2 * f + 1] : vfn[2 * f];
                return Math.Atan2(Y[o] - Y[n], X[o] - X[n]);
            }).ToArray()).ToArray();
        }

        /// <summary>
        /// Keeps the point for later init calls and sets it at once; without reInit only the angles
        /// are refreshed, which needs an earlier init.
        /// </summary>
        public int updateVoronoiCoor(int e, double x, double y, bool reInit)
        {
            movedVoronoi[e] = new[] { x, y };
            vorX[e] = x; vorY[e] = y;
            return reInit ? init() : initAngles();
        }

        /// <summary>
        /// Updates both lists and snapshots, but centroids, face data and angles stay as before
        /// until init.
        /// </summary>
        public void updateNodeCoor(int n, double x, double y)
        {
            X[n] = x; Y[n] = y;
            nx[n] = x; ny[n] = y;
        }

        /// <summary>
        /// With reInit false the result is 0 and the derived arrays lag behind the lists.
        /// </summary>
        int done(bool reInit) { return reInit ? init() : 0; }

        public int addNode(double x, double y, int type, bool reInit)
        {
            X.Add(x); Y.Add(y); T.Add(type);
            return done(reInit);
        }

        public int addElem(int[] nodes, bool reInit)
        {
            // Accepts only triangles and quads of existing node numbers and returns -1 otherwise;
            // the clone keeps later changes to the caller's array out of E.
            if (nodes.Length < 3 || nodes.Length > 4 || nodes.Any(n => n < 0 || n >= non)) return -1;
            E.Add((int[])nodes.Clone());
            return done(reInit);
        }

        public int delElem(int e, bool reInit)
        {
            if (e < 0 || e >= noe) return -1;
            // Later elements shift down by one, so Voronoi overrides keyed by element number are
            // dropped.
            E.RemoveAt(e);
            movedVoronoi.Clear();
            return done(reInit);
        }

        public int delNode(int n, bool reInit)
        {
            if (n < 0 || n >= non) return -1;
            X.RemoveAt(n); Y.RemoveAt(n); T.RemoveAt(n);
            // Drops every element that uses the node and shifts higher node numbers down: deleting
            // node 2 turns {1,3,4} into {1,2,3}.
            E = E.Where(el => !el.Contains(n)).Select(el => el.Select(k => k > n ? k - 1 : k).ToArray()).ToList();
            movedVoronoi.Clear();
            return done(reInit);
        }

        public int delNodesElems(int[] elems, int[] nodes)
        {
            // Deleting the highest numbers first keeps the numbers still to delete valid, so both
            // arrays refer to the mesh as it was before the call.
            foreach (int e in elems.Distinct().OrderByDescending(e => e)) delElem(e, false);
            foreach (int n in nodes.Distinct().OrderByDescending(n => n)) delNode(n, false);
            return init();
        }

        public int addNodesElems(double[] x, double[] y, int[] elemNodes, int nodeType, int nodesPerElem)
        {
            for (int i = 0; i < x.Length; i++) addNode(x[i], y[i], nodeType, false);
            // Reads elemNodes in blocks of nodesPerElem and ignores a short tail. A rejected block
            // returns -1, leaving the added nodes and earlier elements in place with no init.
            for (int i = 0; i + nodesPerElem <= elemNodes.Length; i += nodesPerElem)
                if (addElem(elemNodes.Skip(i).Take(nodesPerElem).ToArray(), false) != 0) return -1;
            return init();
        }

        /// <summary>
        /// The given nodes become 0, 1, 2 ... in that order; the others follow in their old order.
        /// </summary>
        public int renumberNodes(int[] nodes)
        {
            // With 4 nodes and nodes {2,0}, newOrder is 2, 0, 1, 3 and map sends 2 to 0, 0 to 1, 1
            // to 2 and 3 to 3.
            int[] newOrder = nodes.Concat(Enumerable.Range(0, non).Except(nodes)).ToArray();
            int[] map = new int[non];
            for (int i = 0; i < newOrder.Length; i++) map[newOrder[i]] = i;
            X = newOrder.Select(n => X[n]).ToList(); Y = newOrder.Select(n => Y[n]).ToList(); T = newOrder.Select(n => T[n]).ToList();
            E = E.Select(el => el.Select(n => map[n]).ToArray()).ToList();
            return init();
        }

        /// <summary>
        /// A strip of nWidth quads across (at least 1) and nLength along the polyline, width wide,
        /// its outer nodes of type 99 and its inner nodes of type 0.
        /// </summary>
        public int addSquareSection(double[] x, double[] y, int nLength, int nWidth, double width)
        {
            // s holds the arclength at each polyline point; a line of zero total length returns
            // -2.
            nWidth = Math.Max(nWidth, 1);
            if (x.Length < 2 || nLength < 1) return -1;
            double[] s = new double[x.Length];
            for (int i = 1; i < x.Length; i++) s[i] = s[i - 1] + Math.Sqrt(Math.Pow(x[i] - x[i - 1], 2) + Math.Pow(y[i] - y[i - 1], 2));
            if (s[x.Length - 1] <= 0) return -2;
            int first = non;
            // Builds nLength+1 rows of nWidth+1 nodes at equally spaced arclengths, each row laid
            // across the line at its local direction.
            for (int i = 0; i <= nLength; i++)
            {
                double si = s[x.Length - 1] * i / nLength;
                int k = 0;
                while (k < x.Length - 2 && s[k + 1] < si) k++;
                double seg = s[k + 1] - s[k], t = seg > 0 ? (si - s[k]) / seg : 0;
                // (-ty, tx) is the left normal of the unit tangent, and offsets run from -width/2
                // to width/2: width 2 with nWidth 2 gives -1, 0, 1.
                double tx = (x[k + 1] - x[k]) / seg, ty = (y[k + 1] - y[k]) / seg;
                double cx = x[k] + t * (x[k + 1] - x[k]), cy = y[k] + t * (y[k + 1] - y[k]);
                for (int j = 0; j <= nWidth; j++)
                {
                    double o = width * ((double)j / nWidth - 0.5);
                    // Nodes on the first and last rows and the two side columns get type 99.
                    bool outer = i == 0 || i == nLength || j == 0 || j == nWidth;
                    addNode(cx - ty * o, cy + tx * o, outer ? 99 : 0, false);
                }
            }
            for (int i = 0; i < nLength; i++)
                for (int j = 0; j < nWidth; j++)
                {
                    // Node a sits at row i, column j; the quad runs a, the same column in the next
                    // row, its right neighbour, then a+1. With nWidth 2, first 0, i 0 and j 0 this
                    // gives {0,3,4,1}.
                    int a = first + i * (nWidth + 1) + j;
                    E.Add(new[] { a, a + nWidth + 1, a + nWidth + 2, a + 1 });
                }
            return init();
        }

        /// <summary>
        /// Inverse of E: the elements using each node. It must be rebuilt after any change to E.
        /// </summary>
        List<int>[] nodeElems()
        {
            var l = Enumerable.Range(0, non).Select(i => new List<int>()).ToArray();
            for (int e = 0; e < noe; e++) foreach (int n in E[e]) l[n].Add(e);
            return l;
        }

        // inner nodes that may be moved: type 0, and with triOnly only those among triangles
        IEnumerable<int> movable(List<int>[] ne, bool triOnly)
        {
            // Nodes used by no element are left out as well.
            return Enumerable.Range(0, non).Where(n => T[n] == 0 && ne[n].Count > 0 && (!triOnly || ne[n].All(e => E[e].Length == 3)));
        }

        /// <summary>
        /// Laplacian smoothing in place: each pass sets a node to the mean of its edge neighbours,
        /// reading neighbours already moved in the same pass.
        /// </summary>
        public int centerNodes(int nIter, bool triOnly)
        {
            var ne = nodeElems();
            for (int it = 0; it < nIter; it++)
                foreach (int n in movable(ne, triOnly))
                {
                    // Distinct keeps a neighbour shared by two elements from counting twice.
                    var nb = ne[n].SelectMany(e => neighboursIn(E[e], n)).Distinct().ToList();
                    X[n] = nb.Average(k => X[k]); Y[n] = nb.Average(k => Y[k]);
                }
            return init();
        }

        static IEnumerable<int> neighboursIn(int[] el, int n)
        {
            // The node after n and the node before it in the element's order, which are its edge
            // neighbours.
            int k = Array.IndexOf(el, n);
            yield return el[(k + 1) % el.Length];
            yield return el[(k + el.Length - 1) % el.Length];
        }

        /// <summary>
        /// Each movable node goes factor of the way towards the area-weighted mean of the centres
        /// of its elements, so it moves towards its larger elements.
        /// </summary>
        public int moveNodesTowardLargeElems(double factor, bool triOnly)
        {
            // With factor 0.5, a node at x 0 with elements of area 1 centred at 1 and area 3
            // centred at -1 has weighted mean -0.5 and moves to -0.25.
            var ne = nodeElems();
            foreach (int n in movable(ne, triOnly))
            {
                double sa = 0, sx = 0, sy = 0;
                foreach (int e in ne[n])
                {
                    double a = Math.Abs(area(E[e]));
                    sa += a; sx += a * E[e].Average(k => X[k]); sy += a * E[e].Average(k => Y[k]);
                }
                // A node whose elements all have zero area stays put instead of dividing by zero.
                if (sa <= 0) continue;
                X[n] += factor * (sx / sa - X[n]); Y[n] += factor * (sy / sa - Y[n]);
            }
            return init();
        }

        /// <summary>
        /// Draws the movable nodes within distance r of node n towards it, each by
        /// f * (1 - d / r)^p of its distance d; with r &lt; 0 (no limit) every movable node moves
        /// by f of its distance. Gives the number of nodes moved.
        /// </summary>
        public int drawNodesTowardNode(int n, double r, double p, double f, bool triOnly)
        {
            if (n < 0 || n >= non) return -1;
            int moved = 0;
            // ToList fixes the node set before any move. With r 10, p 1, f 0.5 and d 4, w is 0.5 ×
            // 0.6 = 0.3, so the node covers 30% of the gap.
            foreach (int k in movable(nodeElems(), triOnly).Where(k => k != n).ToList())
            {
                double d = Math.Sqrt(dist2(k, n));
                if (r >= 0 && d >= r) continue;
                double w = r < 0 ? f : f * Math.Pow(1 - d / r, p);
                X[k] += w * (X[n] - X[k]); Y[k] += w * (Y[n] - Y[k]);
                moved++;
            }
            // The moved count is returned rather than init's result.
            init();
            return moved;
        }

        /// <summary>
        /// An inner node shared by exactly four triangles goes; the four become two, split along
        /// the shorter diagonal of their outer ring. Gives the number of nodes removed.
        /// </summary>
        public int remNodesWith4TriElems()
        {
            int removed = 0;
            List<int>[] ne = nodeElems();
            // Visiting nodes from the highest number down means deleting node n never renumbers a
            // node still to be visited.
            for (int n = non - 1; n >= 0; n--)
            {
                if (T[n] != 0 || ne[n].Count != 4 || ne[n].Any(e => E[e].Length != 3)) continue;
                // the ring: each triangle gives the edge opposite n, anticlockwise
                var next = ne[n].ToDictionary(e => E[e][(Array.IndexOf(E[e], n) + 1) % 3], e => E[e][(Array.IndexOf(E[e], n) + 2) % 3]);
                if (next.Count != 4) continue;
                int[] ring = new int[4];
                // Following next from any ring node closes a loop in four steps only when the four
                // opposite edges chain into one cycle.
                ring[0] = next.Keys.First();
                bool ok = true;
                for (int i = 1; i < 4 && ok; i++) ok = next.TryGetValue(ring[i - 1], out ring[i]);
                if (!ok || ring.Distinct().Count() != 4) continue;
                // Rotating the ring by one makes ring[0] to ring[2] the shorter diagonal, which
                // both new triangles share.
                if (dist2(ring[0], ring[2]) > dist2(ring[1], ring[3])) ring = new[] { ring[1], ring[2], ring[3], ring[0] };
                // Removing in descending order keeps the lower element numbers valid.
                foreach (int e in ne[n].OrderByDescending(e => e)) E.RemoveAt(e);
                E.Add(new[] { ring[0], ring[1], ring[2] });
                E.Add(new[] { ring[0], ring[2], ring[3] });
                delNode(n, false);
                removed++;
                ne = nodeElems();   // the elements were renumbered
            }
            init();
            return removed;
        }

        double dist2(int a, int b) { return Math.Pow(X[a] - X[b], 2) + Math.Pow(Y[a] - Y[b], 2); }

        /// <summary>
        /// The elements that the polyline crosses, in order, and the distance along the line where
        /// it enters each and leaves the last.
        /// </summary>
        public void sectionIntersections(double[] x, double[] y, ref int[] ei, ref double[] dist)
        {
            // Cuts are arclengths along the polyline: each segment start, every crossing with a
            // face, and the end.
            var cuts = new List<double>();
            double s0 = 0;
            for (int i = 0; i + 1 < x.Length; i++)
            {
                double dx = x[i + 1] - x[i], dy = y[i + 1] - y[i], len = Math.Sqrt(dx * dx + dy * dy);
                cuts.Add(s0);
                for (int f = 0; f < nvf; f++)
                {
                    int a = vfn[2 * f], b = vfn[2 * f + 1];
                    double fx = nx[b] - nx[a], fy = ny[b] - ny[a], den = dx * fy - dy * fx;
                    if (den == 0) continue;
                    // Solves p + t·d = a + u·f, with t along the line segment and u along the
                    // face; t strictly inside (0,1) avoids repeating the segment ends already
                    // added.
                    double t = ((nx[a] - x[i]) * fy - (ny[a] - y[i]) * fx) / den, u = ((nx[a] - x[i]) * dy - (ny[a] - y[i]) * dx) / den;
                    if (t > 0 && t < 1 && u >= 0 && u <= 1) cuts.Add(s0 + t * len);
                }
                s0 += len;
            }
            cuts.Add(s0);
            cuts = cuts.Distinct().OrderBy(c => c).ToList();
            var elems = new List<int>();
            var d = new List<double>();
            double lastEnd = 0;
            for (int i = 0; i + 1 < cuts.Count; i++)
            {
                // The midpoint of each piece picks its element; pieces outside the mesh are
                // skipped and consecutive pieces in one element merge. Cuts 0, 2, 5 in elements 7
                // then 3 give ei {7,3} and dist {0,2,5}.
                double[] p = pointAt(x, y, (cuts[i] + cuts[i + 1]) / 2);
                int e = pointElem(p[0], p[1]);
                if (e < 0) continue;
                if (elems.Count == 0 || elems[elems.Count - 1] != e) { elems.Add(e); d.Add(cuts[i]); }
                lastEnd = cuts[i + 1];
            }
            if (elems.Count > 0) d.Add(lastEnd); // one more distance than elements: where the last is left
            ei = elems.ToArray();
            dist = d.ToArray();
        }

        /// <summary>
        /// Walks the segments subtracting their lengths, and extends the last segment past the end;
        /// a one-point line returns that point.
        /// </summary>
        static double[] pointAt(double[] x, double[] y, double s)
        {
            for (int i = 0; i + 1 < x.Length; i++)
            {
                double len = Math.Sqrt(Math.Pow(x[i + 1] - x[i], 2) + Math.Pow(y[i + 1] - y[i], 2));
                if (s <= len || i + 2 == x.Length)
                    return new[] { x[i] + (x[i + 1] - x[i]) * s / len, y[i] + (y[i + 1] - y[i]) * s / len };
                s -= len;
            }
            return new[] { x[0], y[0] };
        }

        /// <summary>
        /// The mesh in the .mesh layout: "non TAB noe", node lines "x TAB y TAB type", element
        /// lines of node numbers.
        /// </summary>
        public string toString()
        {
            // Round-trip format R with the invariant culture lets parse read back the same
            // doubles.
            var sb = new StringBuilder();
            sb.Append(non + "\t" + noe + "\n");
            for (int n = 0; n < non; n++)
                sb.Append(X[n].ToString("R", CultureInfo.InvariantCulture) + "\t" + Y[n].ToString("R", CultureInfo.InvariantCulture) + "\t" + T[n] + "\n");
            foreach (int[] el in E)
                sb.Append(string.Join("\t", el) + "\n");
            return sb.ToString();
        }

        /// <summary>
        /// Reads the .mesh text; 0 on success, -2 when it is malformed.
        /// </summary>
        public int parse(string[] lines)
        {
            try
            {
                // Blank lines are dropped and fields split on tabs or spaces alike.
                var l = lines.Where(s => s.Trim() != "").Select(s => s.Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
                int nn = int.Parse(l[0][0]), ne = int.Parse(l[0][1]);
                // Too few lines for the declared counts returns -2 before anything is added; nodes
                // and elements are otherwise appended to what the mesh already holds.
                if (l.Length < 1 + nn + ne) return -2;
                for (int i = 1; i <= nn; i++)
                    addNode(double.Parse(l[i][0], CultureInfo.InvariantCulture), double.Parse(l[i][1], CultureInfo.InvariantCulture), l[i].Length > 2 ? int.Parse(l[i][2]) : 0, false);
                for (int i = nn + 1; i <= nn + ne; i++)
                    if (addElem(l[i].Select(int.Parse).ToArray(), false) != 0) return -2;
                return init();
            }
            catch (FormatException) { return -2; }
            catch (IndexOutOfRangeException) { return -2; }
        }
    }
}
