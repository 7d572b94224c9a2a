using System;
using System.IO;
using System.Linq;
using fsWrapper;
using Xunit;

namespace fsViewer.Tests
{
    public class WrapperTests
    {
        public static fsResultFileWrapper Open(string file)
        {
            var rf = new fsResultFileWrapper();
            rf.filename = file;
            Assert.Equal(0, rf.readHeader());
            return rf;
        }

        static fsMesh2DWrapper mesh(string text)
        {
            return Open(Fixtures.File("m" + text.GetHashCode() + ".mesh", text)).mInfo.mesh2d;
        }

        [Fact]
        public void MeshFacesNormalsAndBoundaryTypes()
        {
            fsMesh2DWrapper m = Open(Fixtures.Mesh()).mInfo.mesh2d;
            Assert.Equal(16, m.nvf);
            Assert.Equal(8, m.nivf);
            for (int f = 0; f < m.nvf; f++)
            {
                bool inner = f < m.nivf;
                Assert.Equal(inner, m.vfe[2 * f + 1] >= 0);
                Assert.Equal(inner, m.vft[f] == 0);
                // the normal points from the first element towards the second (or out of the mesh)
                int e0 = m.vfe[2 * f];
                Assert.True((m.vfxCoor[f] - m.exCoor[e0]) * m.vfxNormL[f] + (m.vfyCoor[f] - m.eyCoor[e0]) * m.vfyNormL[f] > 0);
                Assert.Equal(1.0, Math.Sqrt(m.vfxNormL[f] * m.vfxNormL[f] + m.vfyNormL[f] * m.vfyNormL[f]), 9);
            }
            // only the face between nodes 5 and 8 carries open boundary 1, the other outer faces are land
            var bnd = Enumerable.Range(m.nivf, m.nvf - m.nivf).ToLookup(f => m.vft[f]);
            Assert.Single(bnd[1]);
            Assert.Equal(new[] { 5, 8 }, new[] { m.vfn[2 * bnd[1].First()], m.vfn[2 * bnd[1].First() + 1] }.OrderBy(n => n));
            Assert.Equal(7, bnd[99].Count());
            // every element lists its faces at its node offsets, inner ones first
            for (int e = 0; e < m.noe; e++)
                for (int k = 0; k < m.nonpe[e]; k++)
                    Assert.Equal(k < m.nivfpe[e], m.evf[m.eni[e] + k] < m.nivf);
            // the faces around node 4 go round it in order
            int[] around = m.nodevf()[4];
            double[] ang = around.Select(f => { int o = m.vfn[2 * f] == 4 ? m.vfn[2 * f + 1] : m.vfn[2 * f]; return Math.Atan2(m.nyCoor[o] - 1, m.nxCoor[o] - 1); }).ToArray();
            Assert.Equal(6, around.Length);
            Assert.Equal(ang.OrderBy(a => a), ang);
        }

        [Fact]
        public void VoronoiPointsAnglesAndOrthogonality()
        {
            fsMesh2DWrapper m = Open(Fixtures.Mesh()).mInfo.mesh2d;
            Assert.True(m.isOrthogonal);
            // a right triangle's circumcentre is the middle of its hypotenuse
            Assert.Equal(0.5, m.eVoronoiX[0], 9);
            Assert.Equal(0.5, m.eVoronoiY[0], 9);
            // a moved voronoi point bends the faces around it and stays through a rebuild
            m.updateVoronoiCoor(2, 1.7, 0.2);
            m.initMesh();
            Assert.Equal(1.7, m.eVoronoiX[2]);
            Assert.False(m.isOrthogonal);
            Assert.True(m.anglesVFMaxPerElem()[2] > 1);
            Assert.Equal(0, m.anglesVFMaxPerElem()[5]);

            fsMesh2DWrapper q = mesh("5\t2\n0\t0\n2\t0\n2\t1\n0\t1\n1\t-3\n0\t1\t2\t3\n0\t4\t1\n");
            Assert.Equal(1.0, q.eVoronoiX[0], 9);   // a rectangle's centre
            Assert.Equal(0.5, q.eVoronoiY[0], 9);
            Assert.True(q.eIsAcute[1]);
            fsMesh2DWrapper obtuse = mesh("3\t1\n0\t0\n4\t0\n2\t0.5\n0\t1\t2\n");
            Assert.False(obtuse.eIsAcute[0]);
            // squares split in two at real-world coordinates: both triangles share one circumcentre
            string grid = "16\t18\n" + string.Concat(Enumerable.Range(0, 16).Select(n => (10 + n % 4 / 10.0) + "\t" + (55 + n / 4 / 10.0) + "\n")) +
                string.Concat(Enumerable.Range(0, 9).Select(s => s + s / 3).Select(a => a + "\t" + (a + 1) + "\t" + (a + 5) + "\n" + a + "\t" + (a + 5) + "\t" + (a + 4) + "\n"));
            Assert.True(mesh(grid).isOrthogonal);
        }

        [Fact]
        public void PointElemAndSectionIntersections()
        {
            fsMesh2DWrapper m = Open(Fixtures.Mesh()).mInfo.mesh2d;
            Assert.Equal(0, m.pointElem(0.9, 0.1));
            Assert.Equal(7, m.pointElem(1.2, 1.9));
            Assert.Equal(-1, m.pointElem(2.5, 0.5));
            int[] ei = null;
            double[] x = null;
            m.sectionIntersections(new[] { 0.1, 1.9 }, new[] { 0.5, 0.5 }, ref ei, ref x);
            Assert.Equal(new[] { 1, 0, 3, 2 }, ei);
            Assert.Equal(new[] { 0, 0.4, 0.9, 1.4, 1.8 }, x.Select(v => Math.Round(v, 9)));
            // a polyline that turns, and starts outside the mesh
            m.sectionIntersections(new[] { -1, 0.5, 0.5 }, new[] { 0.25, 0.25, 1.5 }, ref ei, ref x);
            Assert.Equal(new[] { 1, 0, 1, 4 }, ei);
            Assert.Equal(new[] { 1, 1.25, 1.75, 2.25, 2.75 }, x.Select(v => Math.Round(v, 9)));
        }

        [Fact]
        public void EditsKeepTheNumberingConsistent()
        {
            fsMesh2DWrapper m = Open(Fixtures.Mesh()).mInfo.mesh2d;
            // deleting node 4 drops its six elements and moves the later nodes down by one
            m.editDelNode(4, true);
            Assert.Equal(8, m.non);
            Assert.Equal(new[] { 1, 2, 4, 3, 6, 5 }, m.en);
            Assert.Equal(2.0, m.nxCoor[4]);
            m.editAddNode(1, 1, 0, false);
            Assert.Equal(-1, m.editAddElem(new[] { 0, 1, 42 }, true));
            Assert.Equal(0, m.editAddElem(new[] { 0, 3, 8 }, true));   // clockwise in, anticlockwise kept
            Assert.Equal(new[] { 8, 3, 0 }, m.en.Skip(6));
            m.editDelNodesElems(new[] { 0, 2 }, new[] { 8, 0 });
            Assert.Equal(7, m.non);
            Assert.Equal(new[] { 2, 5, 4 }, m.en);
            // renumbering puts the given nodes first, the others after in their old order
            m.editRenumberNodes(new[] { 3, 1 });
            Assert.Equal(new[] { 3, 5, 4 }, m.en);
            Assert.Equal(new[] { 2.0, 2, 1, 0, 0, 1, 2 }, m.nxCoor);
            // appended nodes and elements with the nodes numbered in the whole mesh
            Assert.Equal(0, m.editAddNodesElems(new[] { 5.0, 5 }, new[] { 0.0, 1 }, new[] { 0, 7, 8, 1, 7, 0 }, 99, 3));
            Assert.Equal(3, m.noe);
            Assert.Equal(99, m.nt[8]);
        }

        [Fact]
        public void MeshToolsMoveAndRemoveInnerNodes()
        {
            string square = "5\t4\n0\t0\t99\n2\t0\t99\n2\t2\t99\n0\t2\t99\n1.5\t0.5\t0\n0\t1\t4\n1\t2\t4\n2\t3\t4\n3\t0\t4\n";
            fsMesh2DWrapper m = mesh(square);
            m.optimCenterNodes(1, true);
            Assert.Equal(new[] { 1.0, 1.0 }, new[] { m.nxCoor[4], m.nyCoor[4] });
            Assert.Equal(1, m.optimRemNodesWith4TriElems());
            Assert.Equal(4, m.non);
            Assert.Equal(2, m.noe);
            Assert.Equal(0, m.optimRemNodesWith4TriElems());

            m = mesh(square);
            m.optimMoveNodesTowardLargeElems(1.0, true);
            // the node goes towards the larger elements on the left and top
            Assert.True(m.nxCoor[4] < 1.5 && m.nyCoor[4] > 0.5);
            m = mesh(square);
            Assert.Equal(1, m.optimDrawNodesTowardNode(0, -1, 1, 0.5, true));
            Assert.True(m.nxCoor[4] < 1.5 && m.nyCoor[4] < 0.5);
            m = mesh(square);
            Assert.Equal(0, m.optimDrawNodesTowardNode(0, 1.0, 1, 0.5, true));   // out of reach
        }

        [Fact]
        public void SquareSectionAlongAPolyline()
        {
            fsMesh2DWrapper m = mesh("3\t1\n0\t0\n1\t0\n0\t1\n0\t1\t2\n");
            Assert.Equal(0, m.editAddSquareSection(new[] { 10.0, 13, 13 }, new[] { 0.0, 0, 3 }, 6, 2, 1.0));
            Assert.Equal(3 + 7 * 3, m.non);
            Assert.Equal(1 + 12, m.noe);
            Assert.True(m.nonpe.Skip(1).All(n => n == 4));
            Assert.Equal(5, Enumerable.Range(3, 21).Count(n => m.nt[n] == 0));   // the middle line less its ends
            Assert.NotEqual(0, m.editAddSquareSection(new[] { 10.0 }, new[] { 0.0 }, 6));
        }

        [Fact]
        public void MeshFilesReadBackAndBadOnesFail()
        {
            fsResultFileWrapper rf = Open(Fixtures.Mesh());
            Assert.Equal(1000, rf.format);
            string copy = Fixtures.File("copy.mesh", rf.mInfo.mesh2d.toString());
            fsMesh2DWrapper m = Open(copy).mInfo.mesh2d;
            Assert.Equal(rf.mInfo.mesh2d.en, m.en);
            Assert.Equal(rf.mInfo.mesh2d.nt, m.nt);
            var bad = new fsResultFileWrapper();
            bad.setFilename(Fixtures.File("bad.txt", "3\t1\n0\t0\n1\tx\n"), 1000);
            Assert.True(bad.readHeader() < 0);
            bad.filename = Path.Combine(Fixtures.Dir, "none.mesh");
            Assert.True(bad.readHeader() < 0);
        }
    }
}
