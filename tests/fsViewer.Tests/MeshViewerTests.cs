/*
 * Drives the viewer form through the Viewer helper. It opens meshes or results from Fixtures,
 * picks a plot type, sets controls by name, invokes handlers and keys, and reads back the image,
 * private fields and the mesh wrapper. Click and Drag take mesh coordinates, the same values read
 * from nxCoor and nyCoor. After a cancel, the edit tests read the mesh again from v.Rf before
 * asserting on it. Areas, counts and node numbers are worked against the small fixture meshes, and
 * an external mesher is run for triangulation.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace fsViewer.Tests
{
    public class MeshViewerTests
    {
        [Fact]
        public void OpenAMeshAndPlotItWithItsNumbersAndLookups()
        {
            using (var v = new Viewer(Fixtures.Mesh()))
            {
                Assert.Equal("Orthogonal", v.Ctl<Label>("lblFileInfo").Text);
                // A mesh file offers exactly these three plot types in this order.
                Assert.Equal(new object[] { plotTypeEnum.meshplot, plotTypeEnum.meshedit, plotTypeEnum.bathy }, v.Ctl<ComboBox>("cmbPlotType").Items.Cast<object>());
                v.Plot(plotTypeEnum.meshplot);
                Assert.True(Gui.Count(v.Image, p => p.ToArgb() == Color.Red.ToArgb()) > 0);    // the open boundary
                // Switches on node, face and boundary numbers, Voronoi points and angles. The test
                // then finds node 4 through the second find mode and checks the highlighted node
                // field hlN.
                foreach (string c in new[] { "chbmesh_nodeno", "chbmesh_vfno", "chbmesh_bndno", "chbmesh_voronoi", "chbEditMeshAddAngles" })
                    v.Ctl<CheckBox>(c).Checked = true;
                v.Ctl<ComboBox>("cmbMesh_find").SelectedIndex = 1;
                v.Ctl<TextBox>("txtMesh_find").Text = "4";
                v.Do("btnMesh_find_Click");
                v.NoError();
                Assert.Equal(4, Gui.Get<int>(v.F, "hlN"));
                // the element under the mouse
                var m = v.Rf.mInfo.mesh2d;
                // Every element's centre must map to its pixel and back to the same element id, so
                // the coordinate mapping and the lookup agree.
                for (int e = 0; e < m.noe; e++)
                {
                    Point p = v.Px(m.exCoor[e], m.eyCoor[e]);
                    Assert.Equal(e, v.F.sets.pp.pixelCoor2elemID(p.X, p.Y));
                }
            }
        }

        [Fact]
        public void StationToolAddsRenamesAndDeletesPoints()
        {
            using (var v = new Viewer(Fixtures.Mesh("stations.mesh")))
            {
                v.Plot(plotTypeEnum.meshplot);
                var list = v.Ctl<ListBox>("lstpt_pts");
                var name = v.Ctl<TextBox>("txtpt_name");
                // With the point tool on, two clicks add pt0 and pt1. The last one stays selected,
                // shows its coordinates near the clicked values, and names its element in
                // lblpt_info.
                v.Do("btnPtTool_Click");
                v.Click(0.4, 1.6);
                v.Click(1.6, 0.2);
                Assert.Equal(2, list.Items.Count);
                Assert.Equal(1, list.SelectedIndex);
                Assert.Equal("pt1", name.Text);
                string lon = v.Ctl<TextBox>("txtpt_lon").Text, lat = v.Ctl<TextBox>("txtpt_lat").Text;
                Assert.Equal(1.6, double.Parse(lon), 1);
                Assert.Equal(0.2, double.Parse(lat), 1);
                Assert.Equal("Elem 2", v.Ctl<Label>("lblpt_info").Text);
                // Save renames the selected point and keeps it selected
                name.Text = "buoy";
                v.Do("btnpt_save_Click");
                // List items are stored as name;lon;lat, using the text shown in the coordinate
                // boxes.
                Assert.Equal("buoy;" + lon + ";" + lat, list.Items[1]);
                Assert.Equal(1, list.SelectedIndex);
                // Delete removes it and selects the first point
                Gui.Call(v.F, "lstpt_pts_KeyDown", list, new KeyEventArgs(Keys.Delete));
                Assert.Equal(new[] { "pt0" }, list.Items.Cast<object>().Select(o => o.ToString().Split(';')[0]));
                Assert.Equal("pt0", name.Text);
            }
        }

        [Fact]
        public void MeshEditSelectsDeletesAddsAndSaves()
        {
            string file = Fixtures.Mesh("edit.mesh");
            using (var v = new Viewer(file))
            {
                v.Plot(plotTypeEnum.meshedit);
                var mode = v.Ctl<ComboBox>("cmbEditMesh_mode");
                var m = v.Rf.mInfo.mesh2d;
                // B fills in the nodes between the last two selected
                v.Click(0, 0);
                v.Click(2, 0);
                v.Key(Keys.B);
                Assert.Equal(new[] { 0, 1, 2 }, v.Selected().OrderBy(n => n));
                // P selects what lies in the polygon of the selection; Ctrl+P leaves out land
                v.Do("btnEditMesh_clearSel_Click");
                // Four nodes just outside the 0..2 square become nodes 9 to 12 and form the
                // polygon selection. After Ctrl+P, the nodes following those four are 4, 5 and 8,
                // and eight elements are selected.
                foreach (var p in new[] { new[] { -0.1, -0.1 }, new[] { 2.1, -0.1 }, new[] { 2.1, 2.1 }, new[] { -0.1, 2.1 } })
                    m.editAddNode(p[0], p[1]);
                foreach (int n in new[] { 9, 10, 11, 12 }) { Gui.Call(v.F.editm, "addNode", n); }
                v.F.editm.keyDown(Keys.P, Keys.Control);
                Assert.Equal(new[] { 4, 5, 8 }, v.Selected().Skip(4).OrderBy(n => n));
                Assert.Equal(8, v.Selected("selElems").Count);
                // copy and paste the selection
                v.Key(Keys.Control | Keys.C);
                v.Key(Keys.Control | Keys.V);
                Assert.Equal(16, m.noe);
                Assert.Equal(13 + 13, m.non);
                Assert.True(Gui.Get<bool>(v.F.editm, "hasChanges"));   // leaving saves the paste
                // Cancelling with No discards the paste, so the re-read mesh is back to nine
                // nodes.
                v.Do("btnEditMesh_Cancel_Click", DialogResult.No);
                m = v.Rf.mInfo.mesh2d;
                Assert.Equal(9, m.non);
                // P with the corners as outline: corner 0 counts as inside once more
                v.Do("btnEditMesh_clearSel_Click");
                // Outline through the corners 0, 2, 8 and 6, then P without Ctrl and Delete.
                foreach (int n in new[] { 0, 2, 8, 6 }) { Gui.Call(v.F.editm, "addNode", n); }
                v.F.editm.keyDown(Keys.P, Keys.None);
                v.Key(Keys.Delete);
                Assert.Equal(2, m.non);     // 5 and 7 stay
                v.Do("btnEditMesh_Cancel_Click", DialogResult.No);
                m = v.Rf.mInfo.mesh2d;
                v.Do("btnEditMesh_clearSel_Click");
                // delete a node with its elements, then an element
                v.Click(1, 1);
                v.Key(Keys.Delete);
                Assert.Equal(2, m.noe);
                v.Click(1.667, 0.333);
                v.Key(Keys.Delete);
                Assert.Equal(1, m.noe);
                // add a node, then an element of three selected nodes (E)
                mode.SelectedIndex = 1;
                v.Click(1, 1);
                Assert.Equal(9, m.non);
                mode.SelectedIndex = 2;
                v.Click(0, 0); v.Click(1, 0); v.Click(1, 1);
                v.Key(Keys.E);
                Assert.Equal(2, m.noe);
                v.Do("btnEditMesh_save_Click", DialogResult.Yes);
            }
            // The saved file reopens with nine nodes and the two remaining elements listed as node
            // triples.
            fsWrapper.fsMesh2DWrapper back = WrapperTests.Open(file).mInfo.mesh2d;
            Assert.Equal(9, back.non);
            Assert.Equal(new[] { 3, 6, 5, 0, 1, 8 }, back.en);
        }

        [Fact]
        public void MeshEditMovesToolsAndSquareSection()
        {
            using (var v = new Viewer(Fixtures.Mesh("tools.mesh")))
            {
                v.Plot(plotTypeEnum.meshedit);
                var mode = v.Ctl<ComboBox>("cmbEditMesh_mode");
                var m = v.Rf.mInfo.mesh2d;
                // Mode 3 drags node 4 from (1, 1) to about (1.2, 1.1).
                mode.SelectedIndex = 3;
                v.Drag(1, 1, 1.2, 1.1);
                Assert.Equal(1.2, m.nxCoor[4], 1);
                Assert.Equal(1.1, m.nyCoor[4], 1);
                // Picks entry 7 when the combo has it, otherwise the last one, and sets editm.mode
                // to 7 directly either way.
                mode.SelectedIndex = 7 > mode.Items.Count - 1 ? mode.Items.Count - 1 : 7;
                v.F.editm.mode = 7;
                double vx = m.eVoronoiX[2], vy = m.eVoronoiY[2];
                // Moving a Voronoi point must shift it by the drag and leave the mesh no longer
                // orthogonal.
                v.Drag(vx, vy, vx + 0.1, vy + 0.1);   // along its inner face
                Assert.Contains(m.eVoronoiX, x => Math.Abs(x - vx - 0.1) < 0.02);
                Assert.False(m.isOrthogonal);
                // tools: centre the inner node again, then empty the mesh of its inner nodes
                mode.SelectedIndex = 5;
                var tools = v.Ctl<ComboBox>("cmbEditMeshTools");
                // Tool 0 with "-i3" puts node 4 back at x = 1 to six decimals.
                tools.SelectedIndex = 0;
                v.Ctl<TextBox>("txtEditMeshArgs").Text = "-i3";
                v.Do("EditMeshToolsGo_Click");
                Assert.Equal(1.0, m.nxCoor[4], 6);
                tools.SelectedIndex = 1;
                v.Do("EditMeshToolsGo_Click");
                Assert.Equal(8, m.noe);   // no inner node has four triangles
                tools.SelectedIndex = 4;
                v.Do("EditMeshToolsGo_Click");
                Assert.Equal(0, m.noe);
                Assert.Equal(8, m.non);
                // a square section along clicked points
                mode.SelectedIndex = 6;
                v.Click(3, 0);
                v.Click(5, 0);
                v.Ctl<TextBox>("txtEditMeshSectionNLength").Text = "4";
                v.Ctl<TextBox>("txtEditMeshSectionNWidth").Text = "2";
                v.Ctl<TextBox>("txtEditMeshSectionSWidth").Text = "1";
                v.Do("btnEditMeshSectionGo_Click");
                Assert.Equal(8, m.noe);
                Assert.Equal(5.0, m.nxCoor.Max(), 1);
            }
        }

        [Fact]
        public void BathyEditClickSaveLoadAndMinimum()
        {
            string file = Fixtures.Mesh("depth.mesh");
            using (var v = new Viewer(file))
            {
                v.Plot(plotTypeEnum.bathy);
                var bathy = v.Ctl<JCtrl.JFileCmb>("jfc_bathy");
                // The bathymetry file defaults to the mesh path with a .bathy extension.
                Assert.Equal(Path.ChangeExtension(file, "bathy"), bathy._fileName);
                v.Ctl<TextBox>("txtBathy_curVal").Text = "7.5";
                // Clicking inside element 2 stores the current value 7.5 there. Saving with Yes
                // writes one line per element, eight in all.
                v.Click(1.6, 0.2);
                Assert.Equal(7.5, Gui.Get<double[]>(v.F, "elemBathy")[2]);
                v.Do("btnBathy_save_Click", DialogResult.Yes);
                Assert.Equal(8, File.ReadAllLines(bathy._fileName).Length);
                v.Ctl<TextBox>("txtBathy_curVal").Text = "2";
                // Set-minimum raises every value below 2 to 2 and leaves the 7.5.
                v.Do("Btn_Bathy_SetMinVal_Click");
                Assert.Equal(new[] { 2.0, 2, 7.5, 2, 2, 2, 2, 2 }, Gui.Get<double[]>(v.F, "elemBathy"));
                // Cancel returns to the saved values. The CSV dump then lists all eight elements
                // on one line in the bottom text.
                v.Do("btnBathy_cancel_Click");
                Assert.Equal(7.5, Gui.Get<double[]>(v.F, "elemBathy")[2]);
                Assert.Equal(0.0, Gui.Get<double[]>(v.F, "elemBathy")[0]);
                v.Do("btnDumpAsCSV_Click");
                Assert.Equal("0,0,7.5,0,0,0,0,0", v.Bot);
            }
        }
    
        [Fact]
        public void TriangulateALandPolygonWithTheMesher()
        {
            // the viewer looks for the mesher at BaseDirectory + "jigsaw64r.exe"; the test host's
            // BaseDirectory lacks the program's trailing separator
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "jigsaw64r.exe");
            if (AppDomain.CurrentDomain.BaseDirectory + "jigsaw64r.exe" != exe)
                File.Copy(exe, AppDomain.CurrentDomain.BaseDirectory + "jigsaw64r.exe", true);
            using (var v = new Viewer(Fixtures.Mesh("tria.mesh")))
            {
                // Tool 4 first removes every element. In mode 4 the eight outer nodes are then
                // clicked in ring order and added as a land polygon.
                v.Plot(plotTypeEnum.meshedit);
                var m = v.Rf.mInfo.mesh2d;
                v.Ctl<ComboBox>("cmbEditMesh_mode").SelectedIndex = 5;
                v.Ctl<ComboBox>("cmbEditMeshTools").SelectedIndex = 4;
                v.Do("EditMeshToolsGo_Click");
                Assert.Equal(0, m.noe);
                v.Ctl<ComboBox>("cmbEditMesh_mode").SelectedIndex = 4;
                foreach (int n in new[] { 0, 1, 2, 4, 7, 6, 5, 3 })
                    v.Click(m.nxCoor[n], m.nyCoor[n]);
                v.Do("btnEditMeshTria_addLand_Click");
                Assert.Equal(new object[] { "Land" }, v.Ctl<ComboBox>("cmbEditMeshTria").Items.Cast<object>());
                v.Ctl<TextBox>("txtEditMeshTriaOpt").Text = "MESH_DIMS=2";
                v.Do("btnEditMeshTria_Click");
                // No text in the bottom box means the mesher reported nothing. Six triangles over
                // the original nodes must cover the 2 by 2 area of 4.
                Assert.Equal("", v.Bot.Trim());
                Assert.Equal(8, m.non);
                Assert.Equal(6, m.noe);
                Assert.Equal(4.0, Enumerable.Range(0, 6).Sum(e => area(m, e)), 9);
                // a second land square beside it, from nodes 8 to 11, with no options, where a
                // decimal comma is the custom
                foreach (var p in new[] { new[] { 2.5, 0 }, new[] { 3.5, 0 }, new[] { 3.5, 1.5 }, new[] { 2.5, 1.5 } })
                    m.editAddNode(p[0], p[1]);
                // Switching the mode to 0 and back to 4 starts a new polygon for the second land
                // square.
                v.Ctl<ComboBox>("cmbEditMesh_mode").SelectedIndex = 0;
                v.Ctl<ComboBox>("cmbEditMesh_mode").SelectedIndex = 4;
                foreach (int n in new[] { 8, 9, 10, 11 }) { Gui.Call(v.F.editm, "addNode", n); }
                v.Do("btnEditMeshTria_addLand_Click");
                // Triangulating with no options under German culture must still succeed. It adds
                // two triangles covering the 1 by 1.5 square, area 1.5.
                Fixtures.InCulture("de-DE", () => Assert.Equal("", v.F.editm.triangulate("")));
                Assert.Equal(12, m.non);
                Assert.Equal(8, m.noe);
                Assert.Equal(1.5, Enumerable.Range(6, 2).Sum(e => area(m, e)), 9);
            }
            // an element size grid lists each of its coordinates once
            var j = new jigsawAPI { jigsawExe = AppDomain.CurrentDomain.BaseDirectory + "jigsaw64r.exe", workFldr = Path.Combine(Fixtures.Dir, "hfun"), elemSizeGridRes = 4 };
            var ring = new[] { Tuple.Create(0.0, 0.0), Tuple.Create(2.0, 0.0), Tuple.Create(2.0, 1.0), Tuple.Create(0.0, 1.0) }.ToList();
            Assert.Equal(0, j.runJigsaw(Path.Combine(Fixtures.Dir, "hfun.mesh"), ring, null, new double[,] { { 0, 0, 0.5 }, { 2, 1, 1 } }));
            string[] hfun = File.ReadAllLines(Path.Combine(Fixtures.Dir, "hfun", "jigsawHFUN.msh"));
            // After the COORD=2;2 line, the y coordinates 0 and 0.5 each appear once, followed
            // directly by VALUE=8;1.
            int c2 = Array.IndexOf(hfun, "COORD=2;2");
            Assert.Equal(new[] { "0", "0.5", "VALUE=8;1" }, hfun.Skip(c2 + 1).Take(3));
        }

        [Fact]
        public void StarLabelsReadOnlyTheAnglesGiven()
        {
            var img = new Bitmap(100, 100);
            using (var g = Graphics.FromImage(img))
            {
                var o = new ppOverlay(img, g, new PointF(1, 1));
                Point c = new Point(50, 50);
                Point[] arms = { new Point(90, 50), new Point(10, 90), new Point(10, 10) };
                // A star of three arms is selected twice, and moveStar gets angle arrays shorter
                // or longer than the arm count. The arm count must stay 3.
                o.selectStar(c, arms, 1);
                o.moveStar(c, new double[] { 30, 60 }, null);                                   // one angle short
                o.selectStar(c, arms, 0);
                o.moveStar(c, new double[] { 30, 60, 90 }, new double[] { 10, 20, 30, 40 });   // outer angles of two arms
                Assert.Equal(3, o.selectStarArmCount);
            }
        }

        /// <summary>
        /// Half the cross product of two edge vectors gives a signed area, positive for
        /// counter-clockwise nodes. For example, (0,0), (1,0), (0,1) gives 0.5.
        /// </summary>
        static double area(fsWrapper.fsMesh2DWrapper m, int e)
        {
            int a = m.en[3 * e], b = m.en[3 * e + 1], c = m.en[3 * e + 2];
            return ((m.nxCoor[b] - m.nxCoor[a]) * (m.nyCoor[c] - m.nyCoor[a]) - (m.nyCoor[b] - m.nyCoor[a]) * (m.nxCoor[c] - m.nxCoor[a])) / 2;
        }

        [Fact]
        public void CoastlinesOnTheInterpolatedPlotAndInMeshEdit()
        {
            string shp = Fixtures.Coast("land.shp");
            Color land = Color.FromArgb(180, 215, 158);
            using (var v = new Viewer(Fixtures.Result()))
            {
                // The coastline file is set on the chart before plotting, so the interpolated area
                // plot shows the land colour.
                v.F.sets.pp.JC.coastlineFile = shp;
                v.Plot(plotTypeEnum.areaplotIntp);
                Assert.True(Gui.Count(v.Image, p => p.ToArgb() == land.ToArgb()) > 1000);
            }
            using (var v = new Viewer(Fixtures.Mesh()))
            {
                v.F.sets.pp.JC.coastlineFile = shp;
                v.Plot(plotTypeEnum.meshedit);
                // Mesh edit draws no land until chbEditMeshAddCoast is checked, and checking it
                // redraws with coastlines.
                Assert.Equal(0, Gui.Count(v.Image, p => p.ToArgb() == land.ToArgb()));
                v.Ctl<CheckBox>("chbEditMeshAddCoast").Checked = true;
                Assert.True(Gui.Count(v.Image, p => p.ToArgb() == land.ToArgb()) > 1000);
            }
        }
    }
}
