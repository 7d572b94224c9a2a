/*
 * Turns result-file data into bitmaps with the JChart library: colored element fields with
 * optional velocity arrows, interpolated rasters, mesh drawings, time series, vertical sections
 * and agent positions. Each plot method builds a chart or reuses the shared one, InitChart applies
 * the window size and any kept zoom, the chart draws, and postPlot stores the inner pixel
 * rectangle and the axis ranges it ended up with. The stored pixel and plot corners are what the
 * pixel/graph conversions map between, so zoom, move, element picking and section drawing depend
 * on an earlier plot. setResultFile must run before any plot, and clearStn before addStn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JC = JLib.JChart;
using fsWrapper;
using System.Drawing;
using JLib;
using System.Drawing.Drawing2D;
 
namespace fsViewer
{
    public class EMVPlotProv
    {
        // key variables in communication with form
        public JC.JChart JC = new JC.JChart();
        /// <summary>
        /// Scale handed to drawVelocityArrows in areaPlot.
        /// </summary>
        public double velArrowScale = 500d;
        public string bathyFile = ""; // file with bathymetry information (currently must be a Netcdf file)
        /// <summary>
        /// meshPlot passes exactly two entries as a lower and upper bound with the chart's number
        /// of color levels; any other count is passed as the full list of levels.
        /// </summary>
        public List<double> bathyScale = new List<double>() { -30, 0 }; // contains either Hz = heave + depth or depth. In the latter case we need to add a heave

        // key variables made available
        public int[] ebli, botLayerIdx; // bottom layer index in element, bottom layer index in array cells
        /// <summary>
        /// pixelLL takes the rectangle's bottom edge, so pixel Y grows downward while plot Y grows
        /// upward; the linear maps in the conversions absorb this flip.
        /// </summary>
        public Point pixelLL, pixelUR;  // pixel coordinates at and of plot area
        public PointF plotLL, plotUR;   // plot coordinates at the end of the plot area
        public fsResultFileWrapper rf;  // refrence to current or selected result file

        // internal help arrays arrays
        bool doZoom = false;             // switch to zoom into a plot that was produced with on earlier call
        string wf;       // workfolder
        string msg = ""; // holds message from internal classes
        /// <summary>
        /// Set by setSize; used as the chart size and as the size of the placeholder bitmap.
        /// </summary>
        int width, height;
        // for profile or contour selection
        List<double> stnX = null, stnY = null;
        List<string> stnText = null;

        /// <summary>
        /// set current result file and update some helper arrays
        /// </summary>
        public void setResultFile(fsResultFileWrapper rf) {
            this.rf = rf;
            // Only format 1 files get the per-element bottom-layer arrays used for layered cell
            // indexing.
            if (rf.format == 1) {
                ebli = rf.mInfo.ebli;
                botLayerIdx = rf.mInfo.botlayerIdx();
            }
            else {
                ebli = null;
                botLayerIdx = null;
            }
        }

        public string workFldr {
            set { wf = value; }
            get { return wf; }
        }

        public string message {
            get { return msg; }
        }


        /// <summary>
        /// Index of layer l of element e in the flat cell array: botLayerIdx[e] is where e's bottom
        /// cell sits and ebli[e] its bottom layer number. Example: botLayerIdx[e]=100, ebli[e]=3,
        /// l=5 gives 102. l is not checked against the layer range; -1 when the arrays are null.
        /// </summary>
        public int getCellIdx(int e, int l) {
            if ((ebli != null) && (botLayerIdx != null))
                return botLayerIdx[e] + l - ebli[e];
            else
                return -1;
        }
        #region snap on plot
        public void addStn(float xc, float yc, string text = "") {
            stnX.Add(xc);
            stnY.Add(yc);
            stnText.Add(text);
        }

        public void clearStn() {
            stnX = new List<double>();
            stnY = new List<double>();
            stnText = new List<string>();
        }
        public void resetZoom() {
            doZoom = false;
        }

        /// <summary>
        /// Converts the pixel through the stored corners first, so a plot must have been drawn for
        /// the result to mean anything.
        /// </summary>
        public int pixelCoor2elemID(int pixelX, int pixelY) {
            PointF P = pixelCoor2GraphCoor(pixelX, pixelY);
            return rf.mInfo.mesh2d.pointElem(P.X, P.Y);
        }

        public int graphCoor2elemID(float x, float y) {
            return rf.mInfo.mesh2d.pointElem(x, y);
        }

        /// <summary>
        /// Shifts the window by the drag vector in plot units, start minus end, so the content
        /// follows the cursor. Example: a drag whose ends map to x=10 and x=12 moves both window
        /// corners by -2 in x. The change shows on the next plot, since InitChart applies
        /// plotLL/plotUR while doZoom is set.
        /// </summary>
        public void movePlot(Point P1, Point P2) {
            doZoom = true;
            PointF P = pixelCoor2GraphCoor(P1.X, P1.Y), PP = pixelCoor2GraphCoor(P2.X, P2.Y);
            plotLL.X += (P.X - PP.X);
            plotLL.Y += (P.Y - PP.Y);
            plotUR.X += (P.X - PP.X);
            plotUR.Y += (P.Y - PP.Y);
        }

        /// <summary>
        /// set zoom with pixel coordinates
        /// </summary>
        public void zoom2PixelCoor(Point P1, Point P2) {
            // Pixel Y grows downward, so the smaller pixel X with the larger pixel Y gives the
            // lower-left corner and the opposite pair the upper-right, whichever way the rectangle
            // was dragged.
            doZoom = true;
            // created minimal rectangles in plotowrdinates. Swap Y coordinats, because pixel coors count from top graph coord from bottom
            PointF P = pixelCoor2GraphCoor(Math.Min(P1.X, P2.X), Math.Max(P1.Y, P2.Y));
            PointF PP = pixelCoor2GraphCoor(Math.Max(P1.X, P2.X), Math.Min(P1.Y, P2.Y));
            plotLL = P;
            plotUR = PP;
        }

        /// <summary>
        /// convert pixel coordinats into coordinates of plot
        /// </summary>
        public PointF pixelCoor2GraphCoor(int pixelX, int pixelY) {
            PointF GP = new PointF();
            // JTools.lin uses the mapping from the latest initLin call, so each initLin must come
            // right before its lin. Example for a linear map: pixelLL.X=50, pixelUR.X=450,
            // plotLL.X=0, plotUR.X=100, pixel 250 gives 50.
            JTools.initLin(pixelLL.X, pixelUR.X, plotLL.X, plotUR.X);
            GP.X = JTools.lin(pixelX);
            JTools.initLin(pixelLL.Y, pixelUR.Y, plotLL.Y, plotUR.Y);
            GP.Y = JTools.lin(pixelY);
            return GP;
        }

        public Point graphCoor2PixelCoor(double x, double y) {
            Point P = new Point();
            // Same mappings as pixelCoor2GraphCoor with the pairs swapped; the int cast truncates
            // toward zero.
            JTools.initLin(plotLL.X, plotUR.X, pixelLL.X, pixelUR.X);
            P.X = (int)JTools.lin((float)x);
            JTools.initLin(plotLL.Y, plotUR.Y, pixelLL.Y, pixelUR.Y);
            P.Y = (int)JTools.lin((float)y);
            return P;
        }

        public void setSize(int width, int height) {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// gives bitmap from file with default message, if the file does not exist
        /// </summary>
        Bitmap file2Bitmap(string filename) {
            // Uses "Error" as the placeholder text.
            return file2Bitmap(filename, "Error");
        }

        /// <summary>
        /// gives bitmap from file and error message, if the file does not exist
        /// </summary>
        Bitmap file2Bitmap(string filename, string altText) {
            // A missing file gives a blank bitmap of the current plot size with the text drawn 50
            // pixels left of the center, so callers always get a bitmap.
            Bitmap bm;
            if (File.Exists(filename))
                bm = new Bitmap(filename);
            else {
                bm = new Bitmap(width, height);
                Graphics graphics = Graphics.FromImage(bm);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.DrawString(altText, new Font("Times New Roman", 10f, FontStyle.Regular), SystemBrushes.WindowText, width / 2 - 50, height / 2);
            }
            return bm;
        }
        /// <summary>
        /// fill provider after ploting
        /// </summary>
        void postPlot(JC.JChart C) {
            // RectInner is the chart's inner plotting area; the axis limits are read after
            // drawing, so autoscaled ranges are stored too and later mouse conversions match what
            // is shown.
            Rectangle R = C.box.RectInner;
            pixelLL = new Point(R.Left, R.Bottom);
            pixelUR = new Point(R.Right, R.Top);
            plotLL = new PointF((float)C.xAxis.min, (float)C.yAxis.min);
            plotUR = new PointF((float)C.xAxis.max, (float)C.yAxis.max);
            doZoom = true; // now we want to update the plot and keep the zoom
        }
        /// <summary>
        /// initialize chart
        /// </summary>
        void InitChart(JC.JChart C) {
            // With doZoom set the stored window fixes the x/y axes and autoscale is off; otherwise
            // the chart picks its own ranges. Callers set any z range before this call.
            C.Size = new Size(width, height);
            if (doZoom) {
                C.autoScale = false;
                C.xAxis.min = plotLL.X;
                C.xAxis.max = plotUR.X;
                C.yAxis.min = plotLL.Y;
                C.yAxis.max = plotUR.Y;
            }
            else
                C.autoScale = true;
        }

        // used to draw profile or contour points with some text
        void addPointsAndText(JC.JChart C) {
            // Labels are drawn only when stnText has entries; the points are drawn as series 0,
            // red markers without connecting lines.
            if ((stnX != null) && (stnX.Count > 0)) {
                if (stnText.Count() > 0)
                    C.drawText(stnText.ToArray(), stnX.ToArray(), stnY.ToArray(), ContentAlignment.MiddleLeft,
                        Color.White, 5, 0);
                C.lines[0] = false; C.points[0] = true; C.pointColor[0] = Color.Red;
                C.drawSection(stnX.ToArray(), stnY.ToArray());
            }
        }

        /// <summary>
        /// Builds the JChart mesh from node and element coordinates; faces adds face topology, with
        /// the longer popFaces form only when nvf and nivf are both positive, and voronoi adds the
        /// Voronoi points and face angles.
        /// </summary>
        JC.mesh emMesh2JCMesh(fsMesh2DWrapper emMesh, bool faces, bool voronoi) {
            JC.mesh M = new JC.mesh(emMesh.nonpe, emMesh.en, emMesh.nxCoor, emMesh.nyCoor, emMesh.exCoor, emMesh.eyCoor);
            if (faces) {
                if ((emMesh.nvf > 0) && (emMesh.nivf > 0))
                    M.popFaces(emMesh.vfn, emMesh.vft, emMesh.evf, emMesh.vfe, emMesh.nivf);
                else
                    M.popFaces(emMesh.vfn, emMesh.vft);
            }
            if (voronoi)
                M.popVoronoiPts(emMesh.eVoronoiX, emMesh.eVoronoiY, emMesh.anglesVF);
            return M;
        }

        public Bitmap test() {
            // Highlights node 0 on the shared chart and returns that chart's bitmap.
            JC.meshPEhighlightNode(0, true);
            return JC.plot;
        }
        #endregion
        /// <summary>
        /// plot of model abm file
        /// </summary>
        public Bitmap abmPlot(int timeStepNo, string palette, double zMin, double zMax, bool numbers, out int pagents) {
            // Agent coordinates are stored as items looked up by name; the count returned in
            // pagents includes only agents whose x value is not the delete value.
            double[] ax = rf.readItemData(Array.IndexOf(rf.items, "abmXCoor"), timeStepNo);
            double[] ay = rf.readItemData(Array.IndexOf(rf.items, "abmYCoor"), timeStepNo);
            pagents = 0;
            for (int i = 0; i < ax.Length; i++)
                if (ax[i] != rf.delVal)
                    pagents++;

            JC.JChart C = new JC.JChart();
            C.setpaletteByName(palette);
            JC.mesh M = emMesh2JCMesh(rf.mInfo.mesh2d, false, false);
            if (zMin < zMax) {
                C.zAxis.min = zMin; C.zAxis.max = zMax;
            }
            InitChart(C);
            C.outline = false;
            C.box.title = rf.mInfo.ts2StrDT(timeStepNo);
            // An all-zero element field draws the mesh as a single colored background under the
            // agent points.
            double[] ed = new double[M.noe];
            for (int e = 0; e < M.noe; e++)
                ed[e] = 0;
            // Delete-value elements take the last palette color.
            C.delValColor = C.pal[C.pal.Length - 1];
            C.areaPlot(M, ed);

            // Agents replace any earlier stations and become the snap points; with numbers each
            // gets its array index as label.
            stnX = new List<double>(ax);
            stnY = new List<double>(ay);
            stnText = new List<string>();
            if (numbers)
                for (int i = 0; i < ax.Length; i++)
                    stnText.Add(i.ToString());
            addPointsAndText(C); // display snap data
            postPlot(C);
            return C.plot;
        }

        public Bitmap areaPlot(int itemNo, int timeStepNo, int layerNo, string palette, ref double zMin, ref double zMax,
            bool outline = true, bool showValue = false, Tuple<int, int> velItms = null) {
            // Reads the requested layer and, when velItms is given, the two velocity component
            // items of the same layer and time step.
            if (velItms == null)
                return areaPlot(rf.readLayer(itemNo, timeStepNo, layerNo), rf.mInfo.ts2StrDT(timeStepNo), palette, ref zMin, ref zMax, outline, showValue);
            else
                return areaPlot(rf.readLayer(itemNo, timeStepNo, layerNo), rf.mInfo.ts2StrDT(timeStepNo), palette, ref zMin, ref zMax, outline,
                    showValue, rf.readLayer(velItms.Item1, timeStepNo, layerNo), rf.readLayer(velItms.Item2, timeStepNo, layerNo));
        }

        /// <summary>
        /// give plot of element field on a mesh
        /// </summary>
        public Bitmap areaPlot(double[] d, string title, string palette, ref double zMin, ref double zMax,
            bool outline = true, bool showValue = false, double[] u = null, double[] v = null, bool isDcp = false) {
            // zMin/zMax are used only when zMin < zMax; otherwise the chart picks the range. The
            // range actually used is written back through the refs so the caller can keep it.
            JC.JChart C = new JC.JChart();
            C.setpaletteByName(palette);
            JC.mesh M = emMesh2JCMesh(rf.mInfo.mesh2d, false, false);
            if (zMin < zMax) {
                C.zAxis.min = zMin; C.zAxis.max = zMax;
            }
            InitChart(C);
            C.plotValue = showValue;
            C.outline = outline;
            C.box.title = title;
            C.box.plotAspectRatio = true;
            C.areaPlot(M, d);
            if ((u != null) && (v != null)) {
                // Decoupled data sit on faces, so arrows are placed at face coordinates; otherwise
                // at element centers. The last argument is 0 when showValue is true and -1 when
                // false.
                if (isDcp)
                    C.drawVelocityArrows(u, v, rf.mInfo.mesh2d.vfxCoor, rf.mInfo.mesh2d.vfyCoor, velArrowScale, null, "", 1, Convert.ToInt32(showValue) - 1);
                else
                    C.drawVelocityArrows(u, v, M.elemXCoor, M.elemYCoor, velArrowScale, null, "", 1, Convert.ToInt32(showValue) - 1);
            }
            zMin = C.zAxis.min;
            zMax = C.zAxis.max;
            addPointsAndText(C); // display snap data
            postPlot(C);
            return C.plot;
        }

        /// <summary>
        /// give plot of element field on a mesh
        /// </summary>
        public Bitmap restartPlot(int timeStepNo, int layerNo, string palette, ref double zMin, ref double zMax,
            bool outline = true, bool showValue = false) {
            // Item 0 stacks face values by face: face j owns nol - bli[j] values from ci upward,
            // and layer layerNo is at offset k = layerNo - bli[j]. Example: nol=10, bli[0]=7 gives
            // face 0 three values u[0..2]; layerNo=8 picks u[1], and face 1 starts at ci=3. Layers
            // below a face's bottom give a zero vector.
            double[] u = rf.readItemData(0, timeStepNo);
            // The background field comes from the "hdrst_ph" item when present, else zeros per
            // element.
            int itm_hd = Array.IndexOf(rf.items, "hdrst_ph");
            double[] d;
            if (itm_hd >= 0)
                d = rf.readItemData(itm_hd, timeStepNo);
            else {
                d = new double[rf.mInfo.mesh2d.noe];
                for (int e = 0; e < rf.mInfo.mesh2d.noe; e++)
                    d[e] = 0;
            }
            int totUVf = rf.mInfo.totNoUvf;
            // Checked before the loop, which indexes u through the stacked layout.
            if (u.Length != rf.mInfo.totNoUPnts)
                throw new Exception("Length of item 0 differs from total number of u points. Not a valid decoupled file.");
            double[] uvf = new double[totUVf];
            double[] vvf = new double[totUVf];
            double[] uvfn = rf.mInfo.mesh2d.vfxNormL;
            double[] vvfn = rf.mInfo.mesh2d.vfyNormL;
            int[] bli = rf.mInfo.fbli;
            int ci = 0;

            for (int j = 0; j < totUVf; j++) {
                int k = layerNo - bli[j];
                if (k >= 0) {
                    // Multiplying the scalar by the face normal components gives the x and y parts
                    // of the arrow.
                    uvf[j] = u[ci + k] * uvfn[j];
                    vvf[j] = u[ci + k] * vvfn[j];
                }
                else {
                    uvf[j] = 0.0;
                    vvf[j] = 0.0;
                }
                ci += rf.mInfo.nol - bli[j];
            }
            return areaPlot(d, rf.mInfo.ts2StrDT(timeStepNo), palette, ref zMin, ref zMax, outline, showValue, uvf, vvf, true);
        }
        /// <summary>
        /// give plot of element field on a mesh
        /// </summary>
        public Bitmap decoupledPlot(int timeStepNo, int layerNo, string palette, ref double zMin, ref double zMax,
            bool outline = true, bool showValue = false) {
            // Same stacked layout as restartPlot, but each value is divided by vfl[j]*dz[j][k]
            // before being split along the normal. Example: u=6, vfl=2, dz=3 gives 1 times the
            // normal components.
            double[] u = rf.readItemData(0, timeStepNo);
            int itm_hd = Array.IndexOf(rf.items, "hddcp_ph");
            double[] d;
            if (itm_hd >= 0)
                d = rf.readItemData(itm_hd, timeStepNo);
            else {
                d = new double[rf.mInfo.mesh2d.noe];
                for (int e = 0; e < rf.mInfo.mesh2d.noe; e++)
                    d[e] = 0;
            }
            // Must run before fdz is read below, so the layer thicknesses used in the division
            // reflect d.
            rf.mInfo.updateDZf(d, u); // override dz with dcp max depth
            int totUVf = rf.mInfo.totNoUvf;
            if (u.Length != rf.mInfo.totNoUPnts)
                throw new Exception("Length of item 0 differs from total number of u points. Not a valid decoupled file.");
            double[] uvf = new double[totUVf];
            double[] vvf = new double[totUVf];
            double[] uvfn = rf.mInfo.mesh2d.vfxNormL;
            double[] vvfn = rf.mInfo.mesh2d.vfyNormL;
            double[] vfl = rf.mInfo.mesh2d.vfl;
            double[][] dz = rf.mInfo.fdz;
            int[] bli = rf.mInfo.fbli;
            int ci = 0;

            for (int j = 0; j < totUVf; j++) {
                int k = layerNo - bli[j];
                if (k >= 0) {
                    uvf[j] = u[ci + k] * uvfn[j] / (vfl[j] * dz[j][k]);
                    vvf[j] = u[ci + k] * vvfn[j] / (vfl[j] * dz[j][k]);
                }
                else {
                    uvf[j] = 0.0;
                    vvf[j] = 0.0;
                }
                ci += rf.mInfo.nol - bli[j];
            }
            return areaPlot(d, rf.mInfo.ts2StrDT(timeStepNo), palette, ref zMin, ref zMax, outline, showValue, uvf, vvf, true);
        }
        /// <summary>
        /// give plot of element field on a mesh
        /// </summary>
        public Bitmap areaPlotInterpol(int itemNo, int timeStepNo, int layerNo, string palette, ref double zMin, ref double zMax) {
            // Uses the shared chart and rasterizes the layer into a buffer the size of the inner
            // plot area, using the chart's current x, y and z ranges and palette. postPlot is not
            // called here, so the stored corners stay those of the previous plot.
            InitChart(JC);
            JC.mesh M = emMesh2JCMesh(rf.mInfo.mesh2d, true, true);
            JC.areaPlotInterpolInit(M, zMin, zMax);
            Rectangle R = JC.box.RectInner;
            JC.FastImage FI = new JC.FastImage(R.Width, R.Height);
            rf.readLayerAndInterpOnBitmap(itemNo, timeStepNo, layerNo, FI._buffer,
                R.Width, R.Height, JC.nColorLevels, JC.xAxis.min, JC.xAxis.max, JC.yAxis.min, JC.yAxis.max,
                JC.zAxis.min, JC.zAxis.max, JC.getPaletteAsIntArr());
            JC.coastLines = true;
            return JC.areaPlotInterpolDraw(FI.getBitmap());
        }

        /// <summary>
        /// give plot of the mesh
        /// </summary>
        public Bitmap meshPlot(bool elemNo, bool nodeNo, bool faceNo, bool bndno, bool voronoi, int hlE, int hlN, int hlF,
            bool addAnglesColorCode, bool addBathy) {
            // Drawing order matters: optional bathymetry raster, angle colors, mesh, labels,
            // highlights, then meshPEDraw renders all on the shared chart.
            JC.JChart C = JC;
            InitChart(C);
            JC.mesh M = emMesh2JCMesh(rf.mInfo.mesh2d, true, true);
            C.meshPEInit(M);
            if (addBathy && File.Exists(bathyFile))
                try {
                    miscWrapper MW = new miscWrapper();
                    Rectangle R = JC.box.RectInner; // part of the plotting area for image
                    JC.FastImage FI = new JC.FastImage(R.Width, R.Height);
                    if (bathyScale.Count() == 2)
                        MW.readNetCdfBathyAndInterpOnBitmap(bathyFile, FI._buffer, R.Width, R.Height, JC.nColorLevels,
                          JC.xAxis.min, JC.xAxis.max, JC.yAxis.min, JC.yAxis.max, bathyScale[0], bathyScale[1], JC.getPaletteAsIntArr());
                    else
                        MW.readNetCdfBathyAndInterpOnBitmap(bathyFile, FI._buffer, R.Width, R.Height,
                         JC.xAxis.min, JC.xAxis.max, JC.yAxis.min, JC.yAxis.max, bathyScale.ToArray(), JC.getPaletteAsIntArr());
                    JC.areaPlotInterpolDraw(FI.getBitmap());
                }
                catch (Exception E) { msg = E.ToString(); }
            if (addAnglesColorCode) // draw some nice colors
                C.meshPEDrawAngles(rf.mInfo.mesh2d.anglesVFMaxPerElem());
            C.meshPEDrawMesh();
            if (elemNo)
                C.meshPEAddElems(true);
            C.meshPEAddNodes(nodeNo);
            if (faceNo)
                C.meshPEAddFaces(true);
            if (voronoi)
                C.meshPEAddVoronoiPnts(rf.mInfo.mesh2d.eIsAcute);
            if (bndno)
                C.meshPEAddBndNo();
            // Negative highlight indices mean nothing is highlighted.
            if (hlE >= 0)
                C.meshPEhighlightElem(hlE, true);
            if (hlN >= 0)
                C.meshPEhighlightNode(hlN, true);
            if (hlF >= 0)
                C.meshPEhighlightFace(hlF, true);
            C.meshPEDraw();
            addPointsAndText(C); // display snap data
            postPlot(C);
            return C.plot;
        }

        /// <summary>
        /// A layer below the picked element's bottom layer is raised to it and passed back through
        /// layerNo. Example: ebli[e]=4, layerNo=2 gives 4. Plots the whole time range with
        /// automatic y axis.
        /// </summary>
        public Bitmap timeSeriesPlotFromPixelCoor(int itemNo, int pixelX, int pixelY, ref int layerNo, out int elemNo) {
            PointF P = pixelCoor2GraphCoor(pixelX, pixelY);
            elemNo = rf.mInfo.mesh2d.pointElem(P.X, P.Y);
            if ((ebli != null) && (elemNo >= 0) && (layerNo < ebli[elemNo]))
                layerNo = ebli[elemNo];
            return timeSeriesPlot(itemNo, layerNo, elemNo, "", "", 0, 0);
        }

        /// <summary>
        /// Returns the last folder of the path with its leading backslash, as Substring keeps the
        /// separator. Example: "C:\runs\a\res.dfsu" gives "\a"; a bare file name is returned
        /// unchanged.
        /// </summary>
        string curFldrName(string fn) {
            if (Path.GetDirectoryName(fn).Length < 1) return fn;
            int ii = Path.GetDirectoryName(fn).LastIndexOf('\\');
            if (ii >= 0) return Path.GetDirectoryName(fn).Substring(ii);
            return Path.GetDirectoryName(fn);
        }
        /// <summary>
        /// yMin &lt; yMax fixes the y axis; otherwise autoscale, which also overrides any zoom
        /// applied by InitChart.
        /// </summary>
        public Bitmap timeSeriesPlot(int itemNo, int layerNo, int elemNo, string startDT, string endDT, float yMin, float yMax, List<string> addFiles = null) {
            InitChart(JC);
            JC.autoScale = false;
            if (yMin < yMax) {
                JC.yAxis.min = yMin;
                JC.yAxis.max = yMax;
            }
            else
                JC.autoScale = true;
            JC.points = new bool[1];
            double[] dt;
            // take over desired time window if dates are provided
            int startIdx = 0, endIdx = -1;
            if ((startDT != "") && (endDT != "")) {
                // Ceiling for the start and floor for the end keep only steps inside the window.
                // Example: dt=600, start 1900 after the file start gives ceil(3.17)=4.
                // Out-of-range indices fall back to the first or last step.
                startIdx = (int)Math.Ceiling((rf.strDT2LongDT(startDT) - rf.mInfo.startDT) / rf.mInfo.dt);
                if ((startIdx < 0) || (startIdx > rf.mInfo.nt - 1)) startIdx = 0;
                endIdx = (int)Math.Floor((rf.strDT2LongDT(endDT) - rf.mInfo.startDT) / rf.mInfo.dt);
                if ((endIdx > rf.mInfo.nt - 1) || (endIdx < 0)) endIdx = rf.mInfo.nt - 1;
                dt = rf.readTimeSeries(itemNo, elemNo, layerNo, startIdx, endIdx);
            }
            else
                dt = rf.readTimeSeries(itemNo, elemNo, layerNo);
            // generate corresponding time steps for histroies
            DateTime[] tsa = new DateTime[dt.Length];
            // The time axis starts at step startIdx and advances dt seconds per sample.
            DateTime cD = JTools.cDate2Date(rf.mInfo.ts2DT(startIdx));
            for (int j = 0; j < dt.Length; ++j) {
                tsa[j] = cD.AddSeconds((double)(j) * rf.mInfo.dt);
            }
            JC.legendtext = new string[] { };
            // Every extra file is read for the same item, element, layer and index window, and all
            // series are drawn against the main file's time axis.
            if ((addFiles != null) && (addFiles.Count() > 0)) {
                int nFiles = addFiles.Count();
                DateTime[][] tsat = new DateTime[nFiles + 1][];
                double[][] ad = new double[nFiles + 1][];
                tsat[0] = tsa;
                ad[0] = dt;
                JC.legendtext = new string[nFiles + 1];
                // If the first extra file has a different name, legends show file names; otherwise
                // the files share a name and the folder names tell them apart.
                bool fileAsDesrc = Path.GetFileName(rf.filename) != Path.GetFileName(addFiles[0]);
                JC.legendtext[0] = fileAsDesrc ? Path.GetFileName(rf.filename) : curFldrName(rf.filename);
                for (int i = 0; i < nFiles; i++) {
                    fsResultFileWrapper rfa = new fsResultFileWrapper();
                    rfa.filename = addFiles[i];
                    // A header read failure or too few items stops the plot with an exception
                    // naming the file.
                    if ((rfa.readHeader() < 0) || (rfa.items.Length < itemNo + 1))
                        throw new Exception("Incompatible file: '" + addFiles[i] + "'");
                    if ((startDT != "") && (endDT != ""))
                        ad[i + 1] = rfa.readTimeSeries(itemNo, elemNo, layerNo, startIdx, endIdx);
                    else
                        ad[i + 1] = rfa.readTimeSeries(itemNo, elemNo, layerNo);
                    tsat[i + 1] = tsa;
                    JC.legendtext[i + 1] = fileAsDesrc ? Path.GetFileName(rfa.filename) : curFldrName(rfa.filename);
                }
                JC.timeseriesPlot(tsat, ad);
            }
            else
                JC.timeseriesPlot(tsa, dt);
            addPointsAndText(JC); // display snap data
            postPlot(JC);
            return JC.plot;
        }


        /// <summary>
        /// plots section line between provided coordinates
        /// </summary>

        public Bitmap sectionPlotFromPixelCoor(int itemNo, int timeStepNo, List<Point> pixelCoor,
                                float zMin, float zMax, out List<PointF> SecCoorLst, string palette = "") {
            // The converted plot coordinates are returned so the caller can redraw the same
            // section line later.
            SecCoorLst = new List<PointF>();
            for (int i = 0; i < pixelCoor.Count; ++i)
                SecCoorLst.Add(pixelCoor2GraphCoor(pixelCoor[i].X, pixelCoor[i].Y));
            return sectionPlot(itemNo, timeStepNo, SecCoorLst, zMin, zMax, palette, true);
        }
        public Bitmap sectionPlot(int itemNo, int timeStepNo, List<PointF> CoorLst,
                                    float zMin, float zMax, string palette = "", bool outline = true) {
            // The polyline is cut against the mesh into crossed elements and positions along the
            // line, a vertical section mesh is built from them, and only those elements' values
            // are read.
            JC.JChart C = new JC.JChart();
            C.setpaletteByName(palette);
            if (zMin < zMax) {
                C.zAxis.min = zMin; C.zAxis.max = zMax;
            }
            InitChart(C);
            C.outline = outline;
            double[] xvec = new double[CoorLst.Count], yvec = new double[CoorLst.Count];
            for (int i = 0; i < CoorLst.Count; i++) {
                xvec[i] = CoorLst[i].X; yvec[i] = CoorLst[i].Y;
            }
            // get elements that the line crosses
            int[] ei = null;
            double[] x = null;
            rf.mInfo.mesh2d.sectionIntersections(xvec, yvec, ref ei, ref x); // number of line segments = number of cross points -1
            // create new mesh
            fsMesh2DWrapper emv = rf.mInfo.ise2VMesh(ei, x);
            double[] d = rf.readItemData(itemNo, timeStepNo, ei);
            C.delVal = rf.delVal;
            C.box.title = rf.mInfo.ts2StrDT(timeStepNo);
            JC.mesh M = new JC.mesh(emv.nonpe, emv.en, emv.nxCoor, emv.nyCoor, emv.exCoor, emv.eyCoor);
            C.areaPlot(M, d);
            addPointsAndText(C); // display snap data
            postPlot(C);
            return C.plot;
        }
    }
}
