/*
 * Checks reading result files through fsResultFileWrapper. The same fixture written as .emb and as
 * NetCDF must give the same header and values. The tests also cover layer reads, vertical
 * sections, time series, time-step lookup, face cells of restart data, and the rejection of
 * unreadable files. The fixture values follow 100 × timestep + cell index, so every expected
 * number can be traced from the cell layout. That layout is given by botlayerIdx: elements 0-3
 * have two cells and elements 4-7 have one.
 */
using System;
using System.IO;
using System.Linq;
using fsWrapper;
using Xunit;

namespace fsViewer.Tests
{
    public class ResultFileTests
    {
        [Fact]
        public void EmbAndNcHoldTheSameHeaderAndValues()
        {
            // Open asserts that readHeader returns 0, so both files are read only as far as the
            // header before the loop.
            fsResultFileWrapper emb = WrapperTests.Open(Fixtures.Result()), nc = WrapperTests.Open(Fixtures.ResultNc());
            foreach (fsResultFileWrapper rf in new[] { emb, nc })
            {
                Assert.Equal(1, rf.format);
                Assert.Equal(Fixtures.Nt, rf.mInfo.nt);
                Assert.Equal(2, rf.mInfo.nol);
                Assert.Equal(Fixtures.StartDT, rf.mInfo.startDT);
                // These are the bottom cell indices per element. Elements 0-3 hold cells 0-7 in
                // pairs, and elements 4-7 hold a single cell each, 8-11.
                Assert.Equal(new[] { 0, 2, 4, 6, 8, 9, 10, 11 }, rf.mInfo.botlayerIdx());
                Assert.Equal(Fixtures.Bathy, rf.mInfo.elemBathy());
                // A time step of 3600 s puts step 2 at 02:00.
                Assert.Equal("2020-01-01 02:00:00", rf.mInfo.ts2StrDT(2));
                // At step 2, cells 1-3 read as 200 + cell.
                Assert.Equal(new[] { 201.0, 202, 203 }, rf.readItemData(1, 2).Skip(1).Take(3));
            }
            // Only the .emb fixture carries the velocity items, so the item lists differ even
            // though the shared items agree.
            Assert.Equal(new[] { "h", "temp", "u", "v" }, emb.items);
            Assert.Equal(new[] { "h", "temp" }, nc.items);
            Assert.Contains("noe = 8", emb.toString(3));
            Assert.Contains("x = 0, 1, 2, ...", emb.toString(3));
        }

        [Fact]
        public void LayersOfTwoAndThreeDimensionalItems()
        {
            fsResultFileWrapper rf = WrapperTests.Open(Fixtures.Result());
            // delVal marks layer positions that an element does not reach.
            double dv = rf.delVal;
            // elements 4-7 have their bottom in layer 1: nothing in layer 0
            Assert.Equal(new[] { 100, 102, 104, 106, dv, dv, dv, dv }, rf.readLayer(1, 1, 0));
            // Layer 1 is the top cell of each element: cells 1, 3, 5 and 7 for the deep elements
            // and 8-11 for the shallow ones, each plus 100 at step 1.
            Assert.Equal(new[] { 101.0, 103, 105, 107, 108, 109, 110, 111 }, rf.readLayer(1, 1, 1));
            // Layer -1 takes each element's bottom cell, whichever layer it is in.
            Assert.Equal(new[] { 100.0, 102, 104, 106, 108, 109, 110, 111 }, rf.readLayer(1, 1, -1));
            Assert.Equal(rf.readLayer(0, 2, 0), rf.readLayer(0, 2, 1));   // a 2-D item has no layers
            // the cells of a section's elements, bottom up
            Assert.Equal(new[] { 9.0, 4, 5 }, rf.readItemData(1, 0, new[] { 5, 2 }));
            // Elements 5 and 2 give one and two cells, which is the three elements asserted next.
            fsMesh2DWrapper v = rf.mInfo.ise2VMesh(new[] { 5, 2 }, new[] { 0, 1.5, 2 });
            Assert.Equal(3, v.noe);
            Assert.Equal(-4.0, v.nyCoor.Take(4).Min());    // the shallow element's only cell reaches its bottom
            Assert.Equal(-10.0, v.nyCoor.Min());
            Assert.Equal(-1.0, v.eyCoor[2], 9);           // the surface cell of element 2, 2 m thick
        }

        [Fact]
        public void TimeSeriesAndTimeSteps()
        {
            fsResultFileWrapper rf = WrapperTests.Open(Fixtures.Result());
            // Element 1, layer 1, is cell 3, read over steps 0-2.
            Assert.Equal(new[] { 3.0, 103, 203 }, rf.readTimeSeries(1, 1, 1));
            // The trailing 1, -1 restrict the series to step 1 through the last step.
            Assert.Equal(new[] { 103.0, 203 }, rf.readTimeSeries(1, 1, 1, 1, -1));
            // Element 5 has no layer 0, so both steps read delVal.
            Assert.Equal(new double[] { rf.delVal, rf.delVal }, rf.readTimeSeries(1, 5, 0, 0, 1));
            // The 2-D item h reads as 100 × step + element.
            Assert.Equal(new[] { 5.0, 105 }, rf.readTimeSeries(0, 5, 0, 0, 1));
            // With 3600 s steps, 1801 s is past the midpoint, so the nearest step is 1; a
            // direction of -1 rounds down, and 1 rounds up.
            Assert.Equal(1, rf.mInfo.findTimestep(Fixtures.StartDT + 1801));
            Assert.Equal(0, rf.mInfo.findTimestep(Fixtures.StartDT + 1799, -1));
            Assert.Equal(1, rf.mInfo.findTimestep(Fixtures.StartDT + 1, 1));
            // A time beyond the last step is clamped to step 2.
            Assert.Equal(2, rf.mInfo.findTimestep(Fixtures.StartDT + 99999));
            Assert.Equal(Fixtures.StartDT + 5400, rf.strDT2LongDT("2020-01-01 01:30:00"));
            Assert.Equal("2020-01-01 01:30:00", rf.longDT2StrDT(Fixtures.StartDT + 5400));
            // uneven series: the values within the window and the bounds, with their date-times
            long[] dt;
            double[] d;
            // The return value is the number of values read.
            Assert.Equal(2, rf.readTimeSeriesUET(0, Fixtures.StartDT + 3600, Fixtures.StartDT + 7200, out dt, out d, 3, 100, 1e37));
            Assert.Equal(new[] { 103.0, 203 }, d);
            Assert.Equal(new[] { Fixtures.StartDT + 3600, Fixtures.StartDT + 7200 }, dt);
            Assert.Equal(3, rf.readTimeSeriesUET(0, Fixtures.StartDT, Fixtures.StartDT, out dt, out d, -1, 4.5, 7));
            Assert.Equal(new[] { 5.0, 6, 7 }, d);
        }

        [Fact]
        public void FacesOfRestartFilesAndBadFiles()
        {
            fsResultFileWrapper rf = WrapperTests.Open(Fixtures.Result());
            fsModelInfoWrapper mi = rf.mInfo;
            // One set of face cells is kept per inner face.
            Assert.Equal(mi.mesh2d.nivf, mi.totNoUvf);
            for (int f = 0; f < mi.totNoUvf; f++)
            {
                int e0 = mi.mesh2d.vfe[2 * f], e1 = mi.mesh2d.vfe[2 * f + 1];
                // A face starts at the higher bottom-layer index of its two elements, which is the
                // shallower side.
                Assert.Equal(Math.Max(mi.ebli[e0], mi.ebli[e1]), mi.fbli[f]);
                // With two layers, a face starting in layer 0 has 2 cells and one starting in
                // layer 1 has 1.
                Assert.Equal(2 - mi.fbli[f], mi.fdz[f].Length);
            }
            // totNoUPnts is the sum of the face cell counts.
            Assert.Equal(Enumerable.Range(0, mi.totNoUvf).Sum(f => 2 - mi.fbli[f]), mi.totNoUPnts);
            // Eight elements at 3.0 each; with a 2 m surface layer, the bottom cell is left 1 m.
            mi.updateDZf(Enumerable.Repeat(3.0, 8).ToArray(), null);
            Assert.Equal(new[] { 1.0, 2 }, mi.fdz[0]);        // a deep face: the bottom cell fills up to 3 m

            var bad = new fsResultFileWrapper();
            bad.filename = Fixtures.File("bad.emb", "not a result file");
            // A negative readHeader result signals failure for both the .emb and the NetCDF
            // reader.
            Assert.True(bad.readHeader() < 0);
            bad.filename = Fixtures.File("bad.nc", "not a NetCDF file");
            Assert.True(bad.readHeader() < 0);
        }
    }
}
