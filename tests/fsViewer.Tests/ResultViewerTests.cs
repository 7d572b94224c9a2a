/*
 * Drives the main window through the Viewer helper, with dialogs answered OK. It covers opening
 * files by drop, by the recent-file menu and from a broken file, the info dialog, area,
 * time-series and section plots, agent, restart and decoupled files, and a mesh plot with a
 * bathymetry grid. Plots are compared through two pixel samplers: one counts coloured pixels and
 * one fingerprints the image. The fixture values are 100 × timestep + cell index, so the CSV dumps
 * can be checked exactly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace fsViewer.Tests
{
    public class ResultViewerTests
    {
        /// <summary>
        /// Samples every second pixel in both directions and counts those that are opaque and not
        /// grey (R, G and B unequal). A colour scale or underlay raises the count. The image is
        /// cast to Bitmap.
        /// </summary>
        static int coloured(Image img)
        {
            var b = (Bitmap)img;
            int n = 0;
            for (int x = 0; x < b.Width; x += 2)
                for (int y = 0; y < b.Height; y += 2)
                {
                    Color c = b.GetPixel(x, y);
                    if (c.A > 0 && !(c.R == c.G && c.G == c.B)) n++;
                }
            return n;
        }

        /// <summary>
        /// Concatenates the ARGB of every third pixel into a string, so two renders can be compared
        /// for equality; the string has no other meaning.
        /// </summary>
        static string pixels(Image img)
        {
            var b = (Bitmap)img;
            var sb = new System.Text.StringBuilder();
            for (int x = 0; x < b.Width; x += 3)
                for (int y = 0; y < b.Height; y += 3)
                    sb.Append(b.GetPixel(x, y).ToArgb());
            return sb.ToString();
        }

        [Fact]
        public void OpenEmbAndNcFilesByDropAndRecentMenuAndABadOne()
        {
            string emb = Fixtures.Result(), nc = Fixtures.ResultNc();
            using (var v = new Viewer(emb))
            {
                Assert.Equal("fsViewer : " + emb, v.F.Text);
                // The info label lists the start date, the time step in seconds and whether the
                // mesh is orthogonal.
                Assert.Equal("startDT = 2020-01-01 00:00:00\r\ndt = 3600\r\nOrthogonal", v.Ctl<Label>("lblFileInfo").Text);
                Assert.Equal(new object[] { "h", "temp", "u", "v" }, v.Ctl<ComboBox>("cmbItem").Items.Cast<object>());
                Assert.Equal(new object[] { plotTypeEnum.areaplot, plotTypeEnum.areaplotIntp, plotTypeEnum.timeseriesplot, plotTypeEnum.meshplot },
                    v.Ctl<ComboBox>("cmbPlotType").Items.Cast<object>());
                // The drop carries the NetCDF path as a FileDrop list and goes through the form's
                // own DragDrop handler.
                var drop = new DataObject(DataFormats.FileDrop, new[] { nc });
                Gui.Answering(DialogResult.OK, () => Gui.Call(v.F, "frmMain_DragDrop", v.F, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));
                Assert.Equal("fsViewer : " + nc, v.F.Text);
                Assert.Equal(new object[] { "h", "temp" }, v.Ctl<ComboBox>("cmbItem").Items.Cast<object>());
                v.Plot(plotTypeEnum.areaplot);
                // the recent-file menu reopens the .emb file
                var file = v.Ctl<ToolStripMenuItem>("fileToolStripMenuItem");
                // Recent-file items carry their path in Tag, which is how the .emb entry is found.
                Gui.Answering(DialogResult.OK, () => file.DropDownItems.Cast<ToolStripItem>().First(i => emb.Equals(i.Tag)).PerformClick());
                Assert.Equal("fsViewer : " + emb, v.F.Text);
                // The content "1234" is not a valid file, so reading fails and the error code is
                // written to the bottom text box.
                v.F.openFile(Fixtures.File("broken.emb", "1234"));
                Assert.StartsWith("Read of " + Path.Combine(Fixtures.Dir, "broken.emb") + " failed with errorcode -", v.Bot);
            }
        }

        [Fact]
        public void InfoDialogShowsTheHeaderAndElements()
        {
            // the menu opens it before any file is
            var main = Gui.Main();
            bool shown = false;
            // WithModal runs the callback while frmInfo is shown modally; shown proves that the
            // menu opened the dialog even with no file loaded.
            Gui.WithModal<frmInfo>(() => Gui.Call(main, "infoToolStripMenuItem_Click", main, EventArgs.Empty), f => shown = true);
            Assert.True(shown);
            Gui.Close(main);
            main.Dispose();
            // cf is set to the file path directly, without going through the main window.
            var info = new frmInfo { cf = Fixtures.Result() };
            info.Show();
            // Elements are given as a comma list; 99 is beyond the eight elements, so it is
            // reported as invalid.
            Gui.Get<TextBox>(info, "txtElem").Text = "5,99";
            Gui.Call(info, "btnInfo_Click", info, EventArgs.Empty);
            string text = Gui.Get<TextBox>(info, "txtInfo").Text;
            Assert.Contains("nt = 3", text);
            // Element 5 is a shallow element with the single cell 9.
            Assert.Contains("Element number 5.\r\nVoronoi coors:\t(0.5,1.5)\r\nNumber layers:\t1\r\nCells from 9(bottom) to 9(top)", text);
            Assert.Contains("Invalid elem number: '99'", text);
            info.Close();
        }

        [Fact]
        public void AreaPlotsWithLayersArrowsAndTheMouse()
        {
            using (var v = new Viewer(Fixtures.Result()))
            {
                // Index 1 selects temp, the 3-D item.
                v.Ctl<ComboBox>("cmbItem").SelectedIndex = 1;
                v.Plot(plotTypeEnum.areaplot);
                v.Ctl<JCtrl.JDataNavigator>("jdnPATimestep")._Index = 2;
                // At step 2 the values are 200-211, so this range covers them all.
                v.Ctl<TextBox>("txtPAZFrom").Text = "200";
                v.Ctl<TextBox>("txtPAZTo").Text = "212";
                v.Ctl<CheckBox>("cbPAShowValues").Checked = true;
                v.Do("doRefresh");
                // The fingerprint without arrows is kept to show that turning on arrows changes
                // the picture.
                string noArrows = pixels(v.Image);
                v.Ctl<TextBox>("txtPAVelArrowScale").Text = "0.2";
                v.Ctl<CheckBox>("cbPAVelArrows").Checked = true;
                v.Do("doRefresh");
                v.NoError();
                Assert.NotEqual(noArrows, pixels(v.Image));
                Assert.Equal("Layer depth      : \t1\r\nLayer thickness: \t2", v.Ctl<Label>("lblSetInfo").Text);
                v.Do("btnPAAutoZScale_Click");
                // The auto scale rewrites the upper bound from the data.
                Assert.NotEqual("0", v.Ctl<TextBox>("txtPAZTo").Text);
                v.Do("lblPALayer_Click");                      // bottom layer
                Assert.Equal("Bottom Cells", v.Ctl<Label>("lblSetInfo").Text);
                v.Do("lblPALayer_Click");
                // The point (0.9, 0.1) lies in element 0, whose cells are 0 and 1; the label shows
                // its top cell and the depths 0, 1 and 2 of a 2 m cell.
                v.Mouse("Move", v.Px(0.9, 0.1));
                Assert.Contains("ElemNo 0 CellNo 1", v.Ctl<Label>("lblInfo").Text);
                Assert.Contains("Cell depth:: 0 / 1 / 2", v.Ctl<Label>("lblInfo").Text);
                v.Do("btnDumpAsCSV_Click");
                // After the second click the layer is back to layer 1, the top cells 1, 3, 5, 7
                // and 8-11, at step 2.
                Assert.Equal("201,203,205,207,208,209,210,211", v.Bot);
                v.Plot(plotTypeEnum.areaplotIntp);
                // The interpolated plot should cover a large area with colour.
                Assert.True(coloured(v.Image) > 1000);
            }
        }

        [Fact]
        public void TimeSeriesFromAClickWithWindowAndMoreFiles()
        {
            using (var v = new Viewer(Fixtures.Result()))
            {
                v.Ctl<ComboBox>("cmbItem").SelectedIndex = 1;
                v.Plot(plotTypeEnum.areaplot);
                v.Do("btnTSTool_Click");
                // The click with the time-series tool switches the plot type and selects the
                // element under the point.
                v.Mouse("Down", v.Px(1.2, 1.9));       // element 7, a shallow one: layer 1 only
                Assert.Equal(plotTypeEnum.timeseriesplot, v.Ctl<ComboBox>("cmbPlotType").SelectedItem);
                Assert.Equal(7, v.Ctl<JCtrl.JDataNavigator>("jdnTPElem")._Index);
                // The layer navigator starts at 1 because element 7 has no layer 0.
                Assert.Equal(1, v.Ctl<JCtrl.JDataNavigator>("jdnTPLayer")._base);
                v.Do("btnDumpAsCSV_Click");
                // Element 7's only cell is 11, listed over steps 0-2.
                Assert.Equal("11,111,211", v.Bot);
                v.Ctl<DateTimePicker>("dtpTPXaxisMin").Value = new DateTime(2020, 1, 1, 1, 0, 0);
                v.Ctl<TextBox>("txtTPYaxisMin").Text = "100";
                v.Ctl<TextBox>("txtTPYaxisMax").Text = "300";
                v.Do("doRefresh");
                v.NoError();
                // The lower y bound typed in becomes the plot's lower-left y.
                Assert.Equal(100, v.F.sets.pp.plotLL.Y);
                var drop = new DataObject(DataFormats.FileDrop, new[] { Fixtures.Result("other.emb") });
                // Dropping a second file while plotting a time series adds its series, and the
                // legend lists both file names.
                Gui.Answering(DialogResult.OK, () => Gui.Call(v.F, "frmMain_DragDrop", v.F, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));
                v.NoError();
                Assert.Equal(new[] { "res.emb", "other.emb" }, v.F.sets.pp.JC.legendtext);
                // a click outside the mesh
                v.Plot(plotTypeEnum.areaplot);
                v.Do("btnTSTool_Click");
                // A point far outside the mesh must leave the plot intact, with no exception.
                v.Mouse("Down", v.Px(-5, -5));
                v.NoError();
            }
            // three layers: from layer 0 of element 0 to element 7, whose first layer is 1
            using (var v = new Viewer(Fixtures.Emb("three.emb", 1, new[] { "temp" }, new[] { 20 }, null, 3)))
            {
                v.Plot(plotTypeEnum.timeseriesplot);
                v.Ctl<JCtrl.JDataNavigator>("jdnTPElem")._Index = 7;
                // Setting _Index from code raises no event, so the change handler is called by
                // hand.
                Gui.Call(v.F, "jdnTPElem__indexChanged", 7);
                v.Do("btnDumpAsCSV_Click");
                Assert.Equal("18,118,218", v.Bot);
            }
        }

        [Fact]
        public void SectionFromClickedPointsAndItsSteps()
        {
            using (var v = new Viewer(Fixtures.Result()))
            {
                v.Ctl<ComboBox>("cmbItem").SelectedIndex = 1;
                v.Plot(plotTypeEnum.areaplot);
                v.Do("btnSecTool_Click");
                // The two clicks at y = 0.5 across the mesh define the section line; btnSecOk then
                // builds the section plot.
                v.Mouse("Down", v.Px(0.1, 0.5));
                v.Mouse("Down", v.Px(1.9, 0.5));
                v.Do("btnSecOk_Click");
                Assert.Equal(plotTypeEnum.sectionplot, v.Ctl<ComboBox>("cmbPlotType").SelectedItem);
                v.NoError();
                string step0 = pixels(v.Image);
                v.Ctl<JCtrl.JDataNavigator>("jdnSecTimestep")._Index = 1;
                v.Do("doRefresh");
                v.NoError();
                // The section must change with the time step.
                Assert.NotEqual(step0, pixels(v.Image));
            }
        }

        [Fact]
        public void AgentRestartAndDecoupledPlots()
        {
            // delVal is read as a float to match the value function's float results.
            float dv = new fsWrapper.fsResultFileWrapper().delVal;
            // Every third agent value (k == 2) is delVal, so only two of the three agents have
            // coordinates.
            string abm = Fixtures.Emb("agents.emb", 1, new[] { "abmXCoor", "abmYCoor" }, new[] { 3, 3 }, (i, ts, k) => k == 2 ? dv : 0.5f + k);
            using (var v = new Viewer(abm))
            {
                // A file whose items are agent coordinates opens directly as an agent plot.
                Assert.Equal(plotTypeEnum.abmplot, v.Ctl<ComboBox>("cmbPlotType").SelectedItem);
                v.Ctl<CheckBox>("chbABMNumbers").Checked = true;
                v.Do("doRefresh");
                v.NoError();
                Assert.Equal("No. Agents: 2", v.Ctl<Label>("lblSetInfo").Text);
            }
            // The face-cell count of the result fixture sizes the uf item, so the faces file
            // matches that mesh.
            int faceCells = WrapperTests.Open(Fixtures.Result()).mInfo.totNoUPnts;
            // Each tuple holds a format code, the name of the second item and the plot type that
            // this format must select.
            foreach (var kind in new[] { Tuple.Create(100, "hdrst_ph", plotTypeEnum.rstplot), Tuple.Create(101, "hddcp_ph", plotTypeEnum.dcpplot) })
            {
                // Item 0 (uf) is 0.5 everywhere and the per-element item is 6.
                string f = Fixtures.Emb("faces" + kind.Item1 + ".emb", kind.Item1, new[] { "uf", kind.Item2 }, new[] { faceCells, Fixtures.Noe }, (i, ts, k) => i == 0 ? 0.5f : 6);
                using (var v = new Viewer(Fixtures.Result()))
                {
                    // The faces file is opened on top of the loaded result file.
                    Gui.Answering(DialogResult.OK, () => v.F.openFile(f));
                    // After the faces file is opened, the cell lookup finds nothing, returning -1.
                    Assert.Equal(-1, v.F.sets.pp.getCellIdx(0, 0));   // no cells left from the results
                    Assert.Equal(kind.Item3, v.Ctl<ComboBox>("cmbPlotType").SelectedItem);
                    v.Ctl<JCtrl.JDataNavigator>("jdnPALayer")._Index = 1;
                    v.Do("doRefresh");
                    v.NoError();
                }
            }
        }

        [Fact]
        public void MeshPlotWithTheBathymetryUnderlay()
        {
            // This is the CDL text of a 3×3 lat/lon grid with depths from -1 to -9, which NcGen
            // turns into a NetCDF file.
            string grid = Fixtures.NcGen("grid.nc", "netcdf grid {\ndimensions:\n lat = 3 ;\n lon = 3 ;\nvariables:\n double lat(lat) ;\n double lon(lon) ;\n double z(lat, lon) ;\n" +
                "data:\n lat = 0, 1, 2 ;\n lon = 0, 1, 2 ;\n z = -1, -2, -3, -4, -5, -6, -7, -8, -9 ;\n}\n");
            using (var v = new Viewer(Fixtures.Mesh()))
            {
                v.Plot(plotTypeEnum.meshplot);
                int plain = coloured(v.Image);
                v.F.sets.pp.bathyFile = grid;
                // Two breaks give one band from -10 to 0; later four breaks are tried, and both
                // must leave the message empty.
                v.F.sets.pp.bathyScale = new System.Collections.Generic.List<double> { -10, 0 };
                v.Ctl<CheckBox>("chbEditMeshAddBathy").Checked = true;
                v.NoError();
                Assert.Equal("", v.F.sets.pp.message);
                // The underlay must add many coloured pixels to the plain mesh plot.
                Assert.True(coloured(v.Image) > plain + 1000);
                v.F.sets.pp.bathyScale = new System.Collections.Generic.List<double> { -10, -5, -2, 0 };
                v.Do("doRefresh");
                Assert.Equal("", v.F.sets.pp.message);
            }
        }
    }
}
