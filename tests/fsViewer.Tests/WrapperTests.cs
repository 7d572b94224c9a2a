using System;
using System.IO;
using System.Linq;
using fsWrapper;
using Xunit;

namespace fsViewer.Tests
{
    public class WrapperTests
    {
        static fsResultFileWrapper open(string file)
        {
            var rf = new fsResultFileWrapper();
            rf.filename = file;
            Assert.Equal(0, rf.readHeader());
            return rf;
        }

        [Fact]
        public void MeshFacesNormalsAndBoundaryTypes()
        {
            fsMesh2DWrapper m = open(Fixtures.Mesh()).mInfo.mesh2d;
            Assert.Equal(1000, open(Fixtures.Mesh()).format);
            Assert.Equal(9, m.non);
            Assert.Equal(16, m.nvf);
            Assert.Equal(8, m.nivf);
            for (int f = 0; f < m.nvf; f++)
            {
                bool inner = f < m.nivf;
                Assert.Equal(inner, m.vfe[2 * f + 1] >= 0);
                Assert.Equal(inner, m.vft[f] == 0);
                // the normal points from the first element towards the second (or out of the mesh)
                int e0 = m.vfe[2 * f];
                double dot = (m.vfxCoor[f] - m.exCoor[e0]) * m.vfxNormL[f] + (m.vfyCoor[f] - m.eyCoor[e0]) * m.vfyNormL[f];
                Assert.True(dot > 0);
            }
            // the face between nodes 5 and 8 carries open boundary 1, the others land
            int f58 = Enumerable.Range(0, m.nvf).Single(f => new[] { m.vfn[2 * f], m.vfn[2 * f + 1] }.OrderBy(n => n).SequenceEqual(new[] { 5, 8 }));
            Assert.Equal(1, m.vft[f58]);
            Assert.Equal(8, Enumerable.Range(m.nivf, m.nvf - m.nivf).Count(f => f != f58 ? m.vft[f] == 99 : true));
            Assert.Equal(m.nivfpe.Sum(), 2 * m.nivf);
        }
    }
}
