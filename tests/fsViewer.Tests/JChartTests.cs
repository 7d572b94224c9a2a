/*
 * Drives the JChart plotting class through its time series, area, contour, mesh, mesh-edit,
 * interpolated and coastline outputs. Each test checks the returned bitmap by counting pixels of a
 * given colour with Gui.Count, not by comparing whole images. square() builds an eight-element
 * triangle mesh from the Fixtures node and connectivity arrays, and the area, interpolated and
 * coastline tests share it. Settings such as palette, legend text and coastline file are set on a
 * JChart before it draws, so most tests make a fresh chart for each plot.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using JLib.JChart;
using Xunit;

namespace fsViewer.Tests
{
    public class JChartTests
    {
        /// <summary>
        /// Every one of the eight elements has three nodes, which matches the groups of three that
        /// square() takes from Fixtures.En.
        /// </summary>
        static readonly int[] nonpe = Enumerable.Repeat(3, 8).ToArray();

        /// <summary>
        /// Each element centre is the mean of its three node coordinates. For example, element 1
        /// averages Fixtures.X at the node indices En[3], En[4] and En[5].
        /// </summary>
        static mesh square()
        {
            double[] ex = Enumerable.Range(0, 8).Select(e => Fixtures.En.Skip(3 * e).Take(3).Average(n => Fixtures.X[n])).ToArray();
            double[] ey = Enumerable.Range(0, 8).Select(e => Fixtures.En.Skip(3 * e).Take(3).Average(n => Fixtures.Y[n])).ToArray();
            return new mesh(nonpe, Fixtures.En, Fixtures.X, Fixtures.Y, ex, ey);
        }

        /// <summary>
        /// Compares ARGB integers because Color equality also compares the colour's name, so
        /// Color.Red would not equal the same value read back from a bitmap.
        /// </summary>
        static bool same(Color a, Color b) { return a.ToArgb() == b.ToArgb(); }

        [Fact]
        public void TimeSeriesOfDatesAndNumbersWithALegend()
        {
            var c = new JChart(400, 300);
            DateTime t0 = new DateTime(2020, 1, 1);
            // Twenty-four hourly times paired with sin(h/4). The single series must be drawn in
            // lineColor[0] on more than 50 pixels.
            Bitmap one = c.timeseriesPlot(Enumerable.Range(0, 24).Select(h => t0.AddHours(h)).ToArray(), Enumerable.Range(0, 24).Select(h => Math.Sin(h / 4.0)).ToArray());
            Assert.Equal(new Size(400, 300), one.Size);
            Assert.True(Gui.Count(one, p => same(p, c.lineColor[0])) > 50);
            // A fresh chart with two legend entries gets two series passed as arrays of x arrays
            // and y arrays, and the second one must show in lineColor[1].
            c = new JChart(400, 300) { legendtext = new[] { "first", "second" } };
            Bitmap two = c.timeseriesPlot(new[] { new double[] { 0, 1, 2 }, new double[] { 0, 1, 2 } }, new[] { new double[] { 0, 1, 0 }, new double[] { 1, 0, 1 } });
            Assert.True(Gui.Count(two, p => same(p, c.lineColor[1])) > 50);    // the second series
        }

        [Fact]
        public void AreaPlotColoursElementsAndItsScale()
        {
            var c = new JChart(400, 300);
            c.setpaletteByName("greypal");
            Assert.Equal("greypal", c.getpaletteName());
            // An unknown palette name leaves the previous palette in place, as the next assert
            // checks.
            c.setpaletteByName("nonsense");
            Assert.Equal("greypal", c.getpaletteName());
            // Four elements at 0 and four at 10 give a field with only the two ends of the
            // palette.
            Bitmap b = c.areaPlot(square(), new double[] { 0, 0, 0, 0, 10, 10, 10, 10 });
            // greypal runs from white to black: the low half is white, the high half black
            int dark = Gui.Count(b, p => p.R == p.G && p.G == p.B && p.R < 80);
            Assert.True(dark > 5000);
            // a second plot on the same chart keeps its colour scale column
            Assert.Equal(dark, Gui.Count(c.areaPlot(square(), new double[] { 0, 0, 0, 0, 10, 10, 10, 10 }), p => p.R == p.G && p.G == p.B && p.R < 80));
            // The colour scale's upper bound must cover the data maximum of 10 without growing
            // past 11.
            Assert.InRange(c.zAxis.max, 10, 11);
        }

        [Fact]
        public void ContourPlotFillsDeleteValuesTheRightWayUp()
        {
            var c = new JChart(300, 300);
            c.setpaletteByName("greypal");
            double[] x = { 0, 1, 2, 3, 4 }, y = { 0, 1, 2, 3 };
            double[] z = new double[20];
            // z is stored with x as the outer index, z[i*4+j] = 10*y[j] + x[i]. So (2, 1) gives
            // 12, and the largest value, at (4, 3), is 34, the lower limit checked for zAxis.max.
            for (int i = 0; i < 5; i++)
                for (int j = 0; j < 4; j++)
                    z[i * 4 + j] = 10 * y[j] + x[i];
            z[2 * 4 + 1] = c.delVal;   // the cell at (2, 1)
            Bitmap b = c.contourPlot(x, y, z);
            Assert.Equal(new Size(300, 300), b.Size);
            Assert.InRange(c.zAxis.max, 34, 40);
            Assert.True(Gui.Count(b, p => p.R == p.G && p.R > 20 && p.R < 235) > 1000);   // greys between the ends
            plotBox box = c.box;
            // Maps a data point to its pixel through the box offsets and x2pc/y2pc, and returns
            // that pixel's ARGB.
            Func<double, double, int> at = (px, py) => b.GetPixel(box.Left + box.x2pc(px), box.Top + box.y2pc(py)).ToArgb();
            // greypal runs from white to black: the high values, at the top, are the darker
            Assert.True(Color.FromArgb(at(0.5, 2.8)).R + 100 < Color.FromArgb(at(0.5, 0.2)).R);
            // The delete value at (2, 1) leaves that spot in the box background, while its
            // neighbour at (2, 2) is filled.
            Assert.Equal(box.backgroundColor.ToArgb(), at(2, 1));
            Assert.NotEqual(box.backgroundColor.ToArgb(), at(2, 2));
        }

        [Fact]
        public void MeshPlotAndMeshEditLayers()
        {
            var c = new JChart(400, 300);
            mesh m = square();
            // vfn lists faces as consecutive node pairs: eight faces 0-1, 1-2, 2-5, 5-8, 8-7, 7-6,
            // 6-3, 3-0. vft gives each face's type, with type 1 only on the fourth and fifth
            // faces.
            int[] vfn = { 0, 1, 1, 2, 2, 5, 5, 8, 8, 7, 7, 6, 6, 3, 3, 0 }, vft = { 99, 99, 99, 1, 1, 99, 99, 99 };
            Bitmap plain = c.meshPlot(vfn, Fixtures.X, Fixtures.Y, vft, m.elemXCoor, m.elemYCoor, m.elemXCoor, m.elemYCoor, true, true, true, true, 1, 2, 3);
            Assert.True(Gui.Count(plain, p => !same(p, Color.White)) > 500);
            // Faces and Voronoi points are loaded into the mesh before meshPEInit receives it.
            m.popFaces(vfn, vft);
            m.popVoronoiPts(m.elemXCoor, m.elemYCoor, new double[0]);
            c = new JChart(400, 300);
            // Each mesh-edit layer is added by its own call, and nothing is rendered until
            // meshPEDraw.
            c.meshPEInit(m);
            // The four elements given 10 are expected to show as the reddish pixels checked in the
            // last assert.
            c.meshPEDrawAngles(new double[] { 0, 0, 0, 0, 10, 10, 10, 10 });
            c.meshPEDrawMesh();
            c.meshPEAddElems(true);
            c.meshPEAddNodes(true);
            c.meshPEAddFaces(true);
            c.meshPEAddVoronoiPnts(new bool[8]);
            c.meshPEAddBndNo();
            c.meshPEhighlightElem(0);
            c.meshPEhighlightNode(4);
            c.meshPEhighlightFace(3);
            Bitmap b = c.meshPEDraw();
            Assert.True(Gui.Count(b, p => same(p, Color.Red)) > 20);       // boundary 1 and its number
            Assert.True(Gui.Count(b, p => p.R > 150 && p.G < 100 && p.B < 100) > 1000);   // the large angles
        }

        [Fact]
        public void InterpolatedPlotArrowsTextAndSections()
        {
            var c = new JChart(300, 300);
            // Only the chart's box is needed here; the test supplies its own image of exactly
            // box.RectInner's size.
            c.areaPlotInterpolInit(square(), 0, 1);
            Rectangle r = c.box.RectInner;
            var fi = new FastImage(r.Width, r.Height);
            // Writes Lime's ARGB bytes into every four-byte pixel of the raw buffer.
            for (int i = 0; i < fi._buffer.Length; i += 4)
                BitConverter.GetBytes(Color.Lime.ToArgb()).CopyTo(fi._buffer, i);
            Bitmap b = c.areaPlotInterpolDraw(fi.getBitmap());
            // More than half of the inner rectangle's pixels must still be lime after
            // areaPlotInterpolDraw.
            Assert.True(Gui.Count(b, p => same(p, Color.Lime)) > r.Width * r.Height / 2);
            Assert.Equal(Color.Lime.ToArgb(), fi.GetPixel(1, 1).ToArgb());
            // A two-by-one image checks that SetPixel at x = 1 survives getBitmap.
            var px = new FastImage(2, 1);
            px.SetPixel(1, 0, Color.Orange);
            Assert.Equal(Color.Orange.ToArgb(), px.getBitmap().GetPixel(1, 0).ToArgb());
            Func<Color, bool> dark = p => p.R < 60 && p.G < 60 && p.B < 60;
            // Counts dark pixels before the overlays, so the final assert measures only what
            // arrows, text and the section add.
            int before = Gui.Count(c.plot, dark);
            c.drawVelocityArrows(new double[] { 0.5, -0.5 }, new double[] { 0.2, 0.3 }, new double[] { 0.5, 1.5 }, new double[] { 0.5, 1.5 }, 100);
            c.drawText(new[] { "A" }, new double[] { 1 }, new double[] { 1 });
            // lines[0] is switched on before drawSection is called.
            c.lines[0] = true;
            c.drawSection(new double[] { 0, 2 }, new double[] { 0, 2 });
            Assert.True(Gui.Count(c.plot, dark) > before + 50);
        }

        [Fact]
        public void CoastlinesFromAShapefileAndSavedPictures()
        {
            string shp = Fixtures.Coast();
            var c = new JChart(300, 300) { coastlineFile = shp, coastLines = true };
            // With coastLines on, the land colour must cover over 1000 pixels even though all
            // values are zero.
            Bitmap b = c.areaPlot(square(), new double[8]);
            Assert.True(Gui.Count(b, p => same(p, Color.FromArgb(180, 215, 158))) > 1000);
            // The test expects save to pick the image format from the extension, and checks it by
            // reading the file back.
            foreach (string ext in new[] { ".png", ".jpg" })
            {
                string f = Path.Combine(Fixtures.Dir, "chart" + ext);
                c.save(f);
                using (var img = Image.FromFile(f))
                    Assert.Equal(ext == ".png" ? System.Drawing.Imaging.ImageFormat.Png.Guid : System.Drawing.Imaging.ImageFormat.Jpeg.Guid, img.RawFormat.Guid);
            }
        }
    }
}
