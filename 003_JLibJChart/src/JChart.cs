using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using JLib;
using Catfood.Shapefile;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

namespace JLib.JChart
{
    /// <summary>
    /// Style settings are public fields read at draw time. timeseriesPlot and drawLegend index the
    /// per-series arrays modulo their own lengths, so a one-element array applies to every series;
    /// drawSection and the mesh methods read only element 0.
    /// </summary>
    public class JChart
    {
        /// <summary>
        /// Ten colours. lineColor and pointColor start as this same array object, so writing an
        /// element through any of the three changes all three. Mesh drawing indexes it by face type
        /// for types other than 0 and 99.
        /// </summary>
        public static Color[] defaultColor = { Color.Blue, Color.Red, Color.Green, Color.Maroon, Color.DarkBlue, Color.DarkRed, Color.DarkGreen, Color.Yellow, Color.Orange, Color.DarkMagenta };

        public plotAxis xAxis;
        public plotAxis yAxis;
        /// <summary>
        /// zAxis is never given to box as x or y; its limits drive the value-to-colour mapping and
        /// the labels of the colour scale.
        /// </summary>
        public plotAxis zAxis = new plotAxis();

        /// <summary>
        /// When true, each plot recomputes x and y limits from its data. When false, an axis keeps
        /// its own limits unless it reports needsLim. zAxis does not follow this flag.
        /// </summary>
        public bool autoScale = true;
        /// <summary>
        /// Number of discrete colours getColScale produces for ccs; drawColorScale draws one band
        /// per level, so it must not exceed ccs.Length.
        /// </summary>
        public int nColorLevels = 50;
        /// <summary>
        /// Anchor colours that getColScale blends between. It needs at least two entries because
        /// getColScale reads pal[c1ix + 1].
        /// </summary>
        public Color[] pal;
        public Color backgroundColor = Color.White;
        public Color foregroundColor = Color.Black;
        /// <summary>
        /// Colour getColorFromZVal returns for a value exactly equal to delVal.
        /// </summary>
        public Color delValColor = Color.White;
        public Color[] lineColor = defaultColor;
        public Color[] pointColor = defaultColor;
        public int[] pointSize = { 4 };
        /// <summary>
        /// Holds the enum's zero value until it is set. The marker switches handle circle, square
        /// and triangleUp; any other value draws no marker.
        /// </summary>
        public pointStyle[] pointMarker = new pointStyle[1];
        public int[] lineWidth = { 1 };
        public bool[] points = { true };
        public bool[] lines = { true };
        public bool outline = true;
        public bool plotValue = false;
        /// <summary>
        /// Marker for missing values, compared with == only. Because the literal is a float, the
        /// stored double is that float's value widened, and missing data must hold exactly that
        /// double to be recognised.
        /// </summary>
        public double delVal = -1e-30f;
        /// <summary>
        /// A negative value means the colour-scale column width is measured on the next colour plot
        /// as the widest z label plus 40 pixels. The result is stored here and reused by later
        /// plots. areaPlot skips the column when the value is 0.
        /// </summary>
        public int colorScaleWidth = -1;
        /// <summary>
        /// Width and height passed to AdjustableArrowCap for the arrow heads.
        /// </summary>
        public int arrowHeadSize = 4;
        /// <summary>
        /// Whole-canvas image. postPlot copies each box's own bitmap into it at the box position.
        /// </summary>
        public Bitmap plot;
        /// <summary>
        /// addCoastLines draws only when this is true and coastlineFile names a file that exists.
        /// </summary>
        public bool coastLines = false;
        public string coastlineFile = "";
        public string legendPos = "TopLeft";
        /// <summary>
        /// One legend row per entry; row i takes the styles of series i. With no entries,
        /// drawLegend draws nothing.
        /// </summary>
        public string[] legendtext = new string[0];
        public Font legendFont = new Font("Arial", 8);
        public Color legendBackgroundColor = Color.White;
        /// <summary>
        /// Transparent suppresses the legend border; legendBackgroundColor set to Transparent
        /// likewise suppresses the fill.
        /// </summary>
        public Color legendBoxLineColor = Color.Transparent;

        /// <summary>
        /// Index of the cell in boxLst; cells are numbered row by row, r * nCol + c.
        /// </summary>
        private int m_curPlotIdx = 0;
        /// <summary>
        /// 0 is the main data box; 1 is the colour-scale box, which exists only after
        /// setupColorscalePlot has split the cell.
        /// </summary>
        private int m_curSubPlotIdx = 0;
        private int m_width = 1000;
        private int m_height = 800;

        /// <summary>
        /// Outer list has one entry per cell. Each inner list holds one plotBox, or two after a
        /// colour-scale split.
        /// </summary>
        private List<List<plotBox>> boxLst;
        /// <summary>
        /// Parallel to paletteNames: the palette at index i carries the name at index i.
        /// </summary>
        private Color[][] palettes;
        public string[] paletteNames;

        /// <summary>
        /// Current discrete colour scale read by getColorFromZVal and drawColorScale. Each colour
        /// plot replaces it, and meshPEDrawAngles replaces it with a fixed three-colour set.
        /// </summary>
        private Color[] ccs; //barevné schema
        
        /// <summary>
        /// Graphics kept between the staged meshPE and areaPlotInterpol calls so that later calls
        /// draw onto the bitmap the Init call prepared.
        /// </summary>
        private Graphics m_g;
        /// <summary>
        /// Resolved again on every access, so changing CurPlotIdx or the sub-index moves all
        /// following drawing to another box. An index outside the lists throws.
        /// </summary>
        public plotBox box
        {
            get
            {
                return boxLst[m_curPlotIdx][m_curSubPlotIdx];
            }
        }
        /// <summary>
        /// Has no range check. Setting it before a plot call targets another cell; the sub-index is
        /// left as it is.
        /// </summary>
        public int CurPlotIdx { get => m_curPlotIdx; set => m_curPlotIdx = value; }
        /// <summary>
        /// The setter allocates a new canvas and goes back to a single cell. Any earlier
        /// subdivision, split or per-box setting is lost.
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(m_width, m_height);
            }
            set
            {
                m_height = value.Height;
                m_width = value.Width;
                plot = new Bitmap(m_width, m_height);
                setupChart(1, 1);
            }
        }


        /// <summary>
        /// Set by areaPlotInterpolInit and meshPEInit. Every meshPE* drawing method reads it, so
        /// one of these must run first.
        /// </summary>
        private mesh m_mesh;

        /// <summary>
        /// The size is stored before init, because init allocates the canvas from m_width and
        /// m_height.
        /// </summary>
        public JChart(int width, int height)
        {
            m_width = width;
            m_height = height;
            init();
        }

        /// <summary>
        /// Uses the field defaults of 1000 by 800 pixels.
        /// </summary>
        public JChart()
        {
            init();
        }

        /// <summary>
        /// setupChart must run after plot is allocated and after m_width and m_height are set,
        /// because it derives cell sizes from them. The default palette is index 5.
        /// </summary>
        private void init()
        {
            palettes = new Color[9][];
            palettes[0] = new Color[] { ColorTranslator.FromHtml("#00008B"), ColorTranslator.FromHtml("#00FFFF"), ColorTranslator.FromHtml("#FFB90F"), ColorTranslator.FromHtml("#8B0000") };      //empal
            palettes[1] = new Color[] { ColorTranslator.FromHtml("#FFFFFF"), ColorTranslator.FromHtml("#FF0000"), ColorTranslator.FromHtml("#8B0000") };                              //redpal
            palettes[2] = new Color[] { ColorTranslator.FromHtml("#FFFFFF"), ColorTranslator.FromHtml("#000000") };                                                                  //greypal
            palettes[3] = new Color[] { ColorTranslator.FromHtml("#61B0FC"), ColorTranslator.FromHtml("#FCAC61") };                                                                  //bluesandpal
            palettes[4] = new Color[] { ColorTranslator.FromHtml("#0079AA"), ColorTranslator.FromHtml("#FFA900"), ColorTranslator.FromHtml("#FF2600") };                              //bluebeigeredpal 
            palettes[5] = new Color[] { ColorTranslator.FromHtml("#4BAFC9"), ColorTranslator.FromHtml("#93CADF"), ColorTranslator.FromHtml("#F9ECDC"), ColorTranslator.FromHtml("#DCAB5E"), ColorTranslator.FromHtml("#AB410D") };     //ocean1pal 
            palettes[6] = new Color[] { ColorTranslator.FromHtml("#E5863A"), ColorTranslator.FromHtml("#E1D5CF"), ColorTranslator.FromHtml("#E8F2FB"), ColorTranslator.FromHtml("#B2D5F1"), ColorTranslator.FromHtml("#5DB0E6") };     //ocean2pal = ocean1pal reversed
            palettes[7] = new Color[] { ColorTranslator.FromHtml("#5DB0E6"), ColorTranslator.FromHtml("#B2D5F1"), ColorTranslator.FromHtml("#E8F2FB"), ColorTranslator.FromHtml("#E1D5CF"), ColorTranslator.FromHtml("#E5863A"), Color.DarkOliveGreen }; //ocean2land = ocean1pal reversed  with DarkOliveGreen back for higher z levels
            palettes[8] = new Color[] { ColorTranslator.FromHtml("#5DB0E6"), ColorTranslator.FromHtml("#B2D5F1"), ColorTranslator.FromHtml("#E8F2FB"), ColorTranslator.FromHtml("#E1D5CF"), ColorTranslator.FromHtml("#E5863A") };     //fspal2
            // The order must match palettes, because both setpaletteByName and getpaletteName map
            // between the arrays by index.
            paletteNames = new string[] { "empal", "redpal", "greypal", "bluesandpal", "bluebeigeredpal", "ocean1pal", "ocean2pal", "ocean2land", "fspal2" };

            plot = new Bitmap(m_width, m_height);
            pal = palettes[5];
            setupChart(1, 1);
            xAxis = new plotAxis(0);
            yAxis = new plotAxis(1);
        }

        /// <summary>
        /// Resets only the three axes through plotAxis.reset. Layout, palette and style fields are
        /// left unchanged.
        /// </summary>
        public void reset()
        {
            xAxis.reset();
            yAxis.reset();
            zAxis.reset();
        }

        /// <summary>
        /// Converts the anchor colours in pal, not the interpolated ccs, to ARGB integers in the
        /// same order.
        /// </summary>
        public int[] getPaletteAsIntArr()
        {
            int[] ia = new int[pal.Length];

            for (int i = 0; i < pal.Length; i++)
                ia[i] = pal[i].ToArgb();

            return ia;
        }

        /// <summary>
        /// Matches when the lower-cased input starts with a palette name, and the first match in
        /// array order wins. "RedPal_x" becomes "redpal_x", which picks index 1. An unknown name
        /// leaves pal unchanged, and a null name throws on ToLower.
        /// </summary>
        public void setpaletteByName(string palName)
        {

            for (int i = 0; i < paletteNames.Length; i++)
                if (palName.ToLower().StartsWith(paletteNames[i]))
                {
                    pal = palettes[i];
                    return;
                }

        }

        /// <summary>
        /// Compares array references. A pal assigned from an array that is not in palettes, even
        /// one with equal colours, gives the empty string.
        /// </summary>
        public string getpaletteName()
        {
            for (int i = 0; i < palettes.Length; i++)
            {
                if (pal == palettes[i])
                    return paletteNames[i];
            }

            return "";
        }


        /// <summary>
        /// Only the listed extensions change the format. Any other extension, including ".jpeg" or
        /// ".tiff", writes PNG data under the given name.
        /// </summary>
        public void save(string filename)
        {
            System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Png;
            switch (Path.GetExtension(filename).ToLower())
            {
                case ".jpg":
                    format = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case ".gif":
                    format = System.Drawing.Imaging.ImageFormat.Gif;
                    break;
                case ".bmp":
                    format = System.Drawing.Imaging.ImageFormat.Bmp;
                    break;
                case ".tif":
                    format = System.Drawing.Imaging.ImageFormat.Tiff;
                    break;
            }

            plot.Save(filename, format);
        }

        /// <summary>
        /// Create new chart subdevision of size nRow x nCol
        /// </summary>
        /// <param name="nRow">
        /// Number of rows
        /// </param>
        /// <param name="nCol">
        /// Number of colls
        /// </param>
        public void setupChart(int nRow, int nCol)
        {
            // Integer division, so leftover pixels stay unused. For example, 1000 pixels split
            // into 3 columns gives 333 each. Creating new boxes drops every setting made on the
            // old ones.
            int w = m_width / nCol;
            int h = m_height / nRow;
            boxLst = new List<List<plotBox>>();
            for (int r = 0; r < nRow; r++)
                for (int c = 0; c < nCol; c++)
                {
                    boxLst.Add(new List<plotBox>());
                    // Each iteration appends exactly one inner list, so r * nCol + c equals the
                    // current count and the index is always valid.
                    boxLst[r * nCol + c].Add(new plotBox(r * h, c * w, w, h));
                }
        }

        //Copies some plotbox propertis into others
        private void copyBoxProp(plotBox pBox, plotBox cBox, int level = 0)
        {
            if (level >= 10)
            {
                //section 10 title related prop
                cBox.title = pBox.title;
                cBox.titleColor = pBox.titleColor;
                cBox.titleFont = pBox.titleFont;
                cBox.titleOffset = pBox.titleOffset;
            }
            if (level >= 1)
            {
                cBox.marBot = pBox.marBot;
                cBox.marTop = pBox.marTop;
                cBox.marLeft = pBox.marLeft;
                cBox.marRight = pBox.marRight;
            }


        }

        /// <summary>
        /// Splits the current cell into a data box of width minus rightColWidth and a scale column
        /// of rightColWidth at its right edge. A 1000-pixel cell with 80 gives a 920-pixel data box
        /// and a scale box starting 920 pixels in. The new boxes are fresh objects, so axes must be
        /// given to box again afterwards.
        /// </summary>
        public void setupColorscalePlot(int rightColWidth)
        {

            int top = boxLst[m_curPlotIdx][0].Top;
            int left = boxLst[m_curPlotIdx][0].Left;
            // Only an unsplit plot cell is split; a cell split by an earlier plot keeps its colour
            // scale column.
            if (boxLst[m_curPlotIdx].Count != 1)
                return;

            int width = boxLst[m_curPlotIdx][0].Width;
            int height = boxLst[m_curPlotIdx][0].Height;
            plotBox pBox = boxLst[m_curPlotIdx][0];
            boxLst[m_curPlotIdx] = new List<plotBox>();
            boxLst[m_curPlotIdx].Add(new plotBox(top, left, width - rightColWidth, height));
            boxLst[m_curPlotIdx].Add(new plotBox(top, left + width - rightColWidth, rightColWidth, height));

            // Called with level 0, so the scale box keeps plotBox defaults, while the data box
            // gets the old cell's title and margins.
            copyBoxProp(pBox, boxLst[m_curPlotIdx][1]);
            copyBoxProp(pBox, boxLst[m_curPlotIdx][0], 10);
        }

        /// <summary>
        /// Positions are data coordinates converted by box. Adding box.Left and box.Top is needed
        /// because the text goes onto the whole canvas rather than the box bitmap. text must have
        /// at least x.Length entries, and y as many.
        /// </summary>
        public void drawText(string[] text, double[] x, double[] y, ContentAlignment aling = ContentAlignment.MiddleCenter, Color? backgroundColor = null, int pixelOffsetX = 0, int pixelOffsetY = 0)
        {
            Graphics g = Graphics.FromImage(plot);
            for (int i = 0; i < x.Length; i++)
            {
                var textSize = g.MeasureString(text[i], legendFont);
                Point pnt = new Point(box.x2pc(x[i]), box.y2pc(y[i]));
                pnt.X += box.Left;
                pnt.Y += box.Top;
                // The alignment moves the anchor. For a 40 by 12 pixel string at MiddleCenter, the
                // top-left moves by (-20, -6); Top* and *Left leave that axis unchanged.
                if (aling == ContentAlignment.MiddleCenter || aling == ContentAlignment.MiddleLeft || aling == ContentAlignment.MiddleRight)
                    pnt.Y -= (int)(textSize.Height / 2);
                if (aling == ContentAlignment.BottomCenter || aling == ContentAlignment.BottomLeft || aling == ContentAlignment.BottomRight)
                    pnt.Y -= (int)textSize.Height;

                if (aling == ContentAlignment.BottomCenter || aling == ContentAlignment.MiddleCenter || aling == ContentAlignment.TopCenter)
                    pnt.X -= (int)(textSize.Width / 2);
                if (aling == ContentAlignment.BottomRight || aling == ContentAlignment.MiddleRight || aling == ContentAlignment.TopRight)
                    pnt.X -= (int)textSize.Width;

                pnt.X += pixelOffsetX;
                pnt.Y += pixelOffsetY;


                if (backgroundColor != null)
                {
                    // The fill rectangle extends 2 pixels beyond the measured text on every side.
                    double p = 2.0; //padding
                    g.FillRectangle(new SolidBrush(backgroundColor.Value),
                        (int)Math.Floor(pnt.X - p), (int)Math.Floor(pnt.Y - p), (int)Math.Ceiling(textSize.Width + 2 * p), (int)Math.Ceiling(textSize.Height + 2 * p));
                }

                g.DrawString(text[i], legendFont, new SolidBrush(foregroundColor), pnt);
            }
        }

        /// <summary>
        /// Uses only the series-0 styles, draws straight onto the canvas without clipping, and does
        /// not set any limits. It relies on box having axes from an earlier plot.
        /// </summary>
        public void drawSection(double[] x, double[] y)
        {
            Graphics g = Graphics.FromImage(plot);
            if (lines[0])
            {
                // The whole series is joined as one polyline, in input order.
                Point[] plotPoints = new Point[x.Length];
                for (int i = 0; i < x.Length; i++)
                    plotPoints[i] = new Point(box.x2pc(x[i]), box.y2pc(y[i]));

                g.DrawLines(new Pen(lineColor[0], lineWidth[0]), plotPoints);
            }
            if (points[0])
            {
                Brush pointColorBrush = new SolidBrush(pointColor[0]);
                int pointSizeNow = pointSize[0];
                for (int i = 0; i < x.Length; i++)
                {

                    // Subtracting half the size centres the marker on the point.
                    int x1 = box.x2pc(x[i]) - pointSizeNow / 2;
                    int y1 = box.y2pc(y[i]) - pointSizeNow / 2;
                    switch (pointMarker[0])
                    {
                        case pointStyle.circle:
                            g.FillEllipse(pointColorBrush, x1, y1, pointSizeNow, pointSizeNow);
                            break;
                        case pointStyle.square:
                            g.FillRectangle(pointColorBrush, x1, y1, pointSizeNow, pointSizeNow);
                            break;
                        case pointStyle.triangleUp:
                            // The flat edge is at the top and the third vertex lies pointSize
                            // below it, because image y grows downward.
                            Point[] trPnt = new Point[] { new Point(x1, y1), new Point(x1 + pointSizeNow, y1), new Point(x1 + pointSizeNow / 2, y1 + pointSizeNow) };
                            g.FillPolygon(pointColorBrush, trPnt);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Each arrow starts at the data point and its pixel length is the component times scale.
        /// With u 0.5, v 0.2 and scale 100, it ends 50 pixels right and 20 pixels up. u and v must
        /// match in length; the coordinate arrays may be longer.
        /// </summary>
        public void drawVelocityArrows(double[] u, double[] v, double[] xCoor, double[] yCoor, double scale = 100, int[][] elems  = null, string scaleArrowPos = "", double scaleArrowValue = 1.0, int showValues = 0)
        {
            if (u.Length != v.Length || u.Length > xCoor.Length || u.Length > yCoor.Length)
                throw new Exception("JChart.drawVelocityArrows u, v,xCoor and yCoor must have same length");

            Graphics g = Graphics.FromImage(plot);
            Pen p = new Pen(foregroundColor, lineWidth[0]);
            Brush bb = new SolidBrush(Color.Black);
            // The arrow cap rides on the pen, so the scale arrow below also gets a head.
            p.CustomEndCap = new AdjustableArrowCap(arrowHeadSize, arrowHeadSize);
            Rectangle pltRect = box.RectInner;
            if (elems != null)
            {
                //Averaging data over elements
                for (int i = 0; i < elems.Length; i++)
                {
                    double x = 0, y = 0;
                    double u1 = 0, v1 = 0;

                    int num = elems[i].Length;
                    for (int j = 0; j < num; j++)
                    {
                        int elemNum = elems[i][j];
                        x += xCoor[elemNum];
                        y += yCoor[elemNum];
                        u1 += u[elemNum];
                        v1 += v[elemNum];
                    }
                    x /= num;
                    y /= num;
                    u1 /= num;
                    v1 /= num;

                    Point pp1 = new Point(box.x2pc(x), box.y2pc(y));
                    Point pp2 = new Point(pp1.X + (int)(u1 * scale), pp1.Y - (int)(v1 * scale));

                    // Arrows are drawn only when both start and end fall inside the inner plot
                    // rectangle. No value label is written in this mode.
                    if (pltRect.Contains(pp1) && pltRect.Contains(pp2))
                        g.DrawLine(p, new Point(pp1.X, pp1.Y), new Point(pp2.X, pp2.Y));
                }
            }
            else
            {
                for (int i = 0; i < u.Length; i++)
                {
                    // The start must lie within the axis limits in data units, and the end must
                    // lie inside the inner rectangle in pixels.
                    if (xCoor[i] >= xAxis.min && xCoor[i] <= xAxis.max && yCoor[i] >= yAxis.min && yCoor[i] <= yAxis.max)
                    {
                        Point pp1 = new Point(box.x2pc(xCoor[i]), box.y2pc(yCoor[i]));
                        Point pp2 = new Point(pp1.X + (int)(u[i] * scale), pp1.Y - (int)(v[i] * scale));

                        if (pltRect.Contains(pp2))
                        {
                            g.DrawLine(p, new Point(pp1.X, pp1.Y), new Point(pp2.X, pp2.Y));
                            // showValues 0 labels the speed, the square root of u² plus v²; 1
                            // labels the pair (u,v); any other value draws no label. Labels are
                            // centred on the start point and have no background.
                            if (showValues == 0)
                                plotNo(g, legendFont, bb, formatValue(Math.Sqrt(Math.Pow(u[i], 2) + Math.Pow(v[i], 2))), xCoor[i], yCoor[i], false, false);
                            else if (showValues == 1)
                                plotNo(g, legendFont, bb, "(" + formatValue(u[i]) + "," + formatValue(v[i]) + ")", xCoor[i], yCoor[i], false, false);
                        }
                    }
                }
            }

            // The empty string turns off the scale-arrow legend; any other value is a position
            // understood by getCoordsFromStrPos.
            if (scaleArrowPos != "")
            {
                // The value is shown with up to four decimals, followed by the fixed unit text.
                string legend = scaleArrowValue.ToString("0.####") + " m/s";
                var ss = g.MeasureString(legend, legendFont);
                int pad = 4;
                // The box is the text height plus padding top and bottom. Its width is three
                // paddings plus the text width plus the arrow length, scale times scaleArrowValue,
                // so the arrow and its label fit side by side.
                int legendtextH = 2 * pad + (int)ss.Height;
                int legendTextW = 3 * pad + (int)ss.Width + (int)(scale * scaleArrowValue);
                Point p0 = getCoordsFromStrPos(scaleArrowPos, legendtextH, legendTextW);
                if (legendBackgroundColor != Color.Transparent)
                    g.FillRectangle(new SolidBrush(legendBackgroundColor), p0.X, p0.Y, legendTextW, legendtextH);
                if (legendBoxLineColor != Color.Transparent)
                    g.DrawRectangle(new Pen(legendBoxLineColor, box.lineWidth), p0.X, p0.Y, legendTextW, legendtextH);

                // The sample arrow runs along the vertical centre of the box, starting one padding
                // in from the left. Its label starts where the arrow ends.
                g.DrawLine(p, 
                                new Point(p0.X + pad , p0.Y + legendtextH / 2), 
                                new Point(p0.X + pad + (int)(scale * scaleArrowValue), p0.Y + legendtextH / 2));
                
                g.DrawString(legend, legendFont, new SolidBrush(Color.Black), new PointF(p0.X + pad + (int)(scale * scaleArrowValue), p0.Y + pad));

            }
        }

        /// <summary>
        /// Times become doubles through xAxis.dt2double relative to xAxis.baseDT. When baseDT still
        /// equals the fixed value it is compared with, the first sample's time becomes the base. A
        /// base set earlier is kept for later calls, and x must not be empty.
        /// </summary>
        public Bitmap timeseriesPlot(DateTime[] x, double[] y)
        {
            if (x.Length != y.Length)
                throw new Exception("JChart.timeseriesPlot x and y must have same length");
            double[] x1 = new double[x.Length];
            if (xAxis.baseDT == new DateTime(2000,1,1,0,0,1))
            {
                xAxis.baseDT = x[0];
            }            
            for (int i = 0; i < x.Length; i++)
                x1[i] = xAxis.dt2double(x[i]);

            // Marks the axis as date-based before plotting; the flag stays set on xAxis for later
            // plots.
            xAxis.isDatetime = true;
            return timeseriesPlot(x1, y);

        }

        /// <summary>
        /// Same conversion for several series. The base comes from the first time of the first
        /// series, and a null series stays null in the converted array.
        /// </summary>
        public Bitmap timeseriesPlot(DateTime[][] x, double[][] y)
        {
            double[][] x1 = new double[x.Length][];
            if (xAxis.baseDT == new DateTime(2000, 1, 1, 0, 0, 1))
            {
                xAxis.baseDT = x[0][0];
            }

            for (int i = 0; i< x.Length; i++)
            {
                if (x[i] != null)
                {
                    x1[i] = new double[x[i].Length];
                    for (int j = 0; j < x[i].Length; j++)
                        x1[i][j] = xAxis.dt2double(x[i][j]);
                }
            }
            xAxis.isDatetime = true;
            return timeseriesPlot(x1, y);

        }

        /// <summary>
        /// Wraps the single series as a one-element jagged array so that a single code path does
        /// all drawing.
        /// </summary>
        public Bitmap timeseriesPlot(double[] x, double[] y)
        {
            var x1 = new double[1][];
            x1[0] = x;
            var y1 = new double[1][];
            y1[0] = y;
            return timeseriesPlot(x1, y1);

        }

        /// <summary>
        /// x and y need the same number of series, and every series must be non-empty for Min and
        /// Max. Limits span all series together.
        /// </summary>
        public Bitmap timeseriesPlot(double[][] x, double[][] y)
        {
            if (x.Length != y.Length)
                throw new Exception("JChart.timeseriesPlot no x and y series must be the same.");

            if (autoScale || xAxis.needsLim)
            {
                double maxX = x[0].Max();
                double minX = x[0].Min();
                for (int sr = 1; sr < x.Length; sr++)
                {
                    if (maxX < x[sr].Max())
                        maxX = x[sr].Max();
                    if (minX > x[sr].Min())
                        minX = x[sr].Min();
                }
                xAxis.setLooseLim(minX, maxX);
            }
            else
                xAxis.pretty();

            if (autoScale || yAxis.needsLim)
            {
                double maxY = y[0].Max();
                double minY = y[0].Min();
                for (int sr = 1; sr < y.Length; sr++)
                {
                    if (maxY < y[sr].Max())
                        maxY = y[sr].Max();
                    if (minY > y[sr].Min())
                        minY = y[sr].Min();
                }
                yAxis.setLooseLim(minY, maxY);
            }
            else
                yAxis.pretty();

            // Axes are assigned before initDraw, which prepares the box bitmap from them and
            // returns the Graphics used below.
            box.axes[0] = xAxis;
            box.axes[1] = yAxis;
            var g = box.initDraw();

            for (int sr = 0; sr < x.Length; sr++)
            {
                // Markers are drawn before the line, so the line of each series lies over its
                // markers.
                if (points[sr % points.Length])
                {
                    Brush pointColorBrush = new SolidBrush(pointColor[sr % pointColor.Length]);
                    int pointSizeNow = pointSize[sr % pointSize.Length];
                    for (int i = 0; i < x[sr].Length; i++)
                    {

                        int x1 = box.x2pc(x[sr][i]) - pointSizeNow / 2;
                        int y1 = box.y2pc(y[sr][i]) - pointSizeNow / 2;
                        switch (pointMarker[sr % pointMarker.Length])
                        {
                            case pointStyle.circle:
                                g.FillEllipse(pointColorBrush, x1, y1, pointSizeNow, pointSizeNow);
                                break;
                            case pointStyle.square:
                                g.FillRectangle(pointColorBrush, x1, y1, pointSizeNow, pointSizeNow);
                                break;
                            case pointStyle.triangleUp:
                                Point[] trPnt = new Point[] { new Point(x1, y1), new Point(x1 + pointSizeNow, y1), new Point(x1 + pointSizeNow / 2, y1 + pointSizeNow) };
                                g.FillPolygon(pointColorBrush, trPnt);
                                break;
                        }
                    }
                }
                // Segments with an endpoint outside the box are left out. When a segment comes
                // back inside, its start point p0 was not added by the segment before it, so it is
                // added here ahead of p1.
                if (lines[sr % lines.Length])
                {
                    List<Point> plotPoints = new List<Point>();
                    // The seed at the box centre only makes the first check pass. Because
                    // prevPointIsInside starts true, the centre itself is never added.
                    Point p0 = new Point(box.Width / 2, box.Height / 2);
                    bool prevPointIsInside = true;

                    for (int i = 0; i < x[sr].Length; i++)
                    {
                        Point p1 = new Point(box.x2pc(x[sr][i]), box.y2pc(y[sr][i]));

                        if (box.pointIsInside(p0) && box.pointIsInside(p1))
                        {

                            if (!prevPointIsInside)
                                plotPoints.Add(p0);

                            plotPoints.Add(p1);
                            prevPointIsInside = true;
                        }
                        else
                        {
                            prevPointIsInside = false;
                        }

                        p0 = p1;

                    }
                    // Needs at least two points for a line; a series entirely outside the box
                    // draws nothing.
                    if (plotPoints.Count > 1)
                        g.DrawLines(new Pen(lineColor[sr % lineColor.Length], lineWidth[sr % lineWidth.Length]), plotPoints.ToArray());
                }
            }
            return postPlot();
        }

        /// <summary>
        /// faceNodes holds two node indices per face, and faceTypes one type per face. Type 0 is
        /// drawn black, 99 blue, and any other type in defaultColor at that index. hlE, hlN and hlF
        /// name one element, node or face to label in bold red; -1 matches none.
        /// </summary>
        public Bitmap meshPlot(int[] faceNodes, double[] nodeXCoor, double[] nodeYCoor, int[] faceTypes, double[] elemXCoor, double[] elemYCoor, double[] elemVoronoiX, double[] elemVoronoiY, bool addElemNo, bool addNodeNo = false, bool addFaceNo = false, bool addVoronoiPnts = false, int hlE = -1, int hlN = -1, int hlF = -1)
        {

           
            if (autoScale || xAxis.needsLim)
                xAxis.setLooseLim(nodeXCoor.Min(), nodeXCoor.Max());
            else
                xAxis.pretty();

            if (autoScale || yAxis.needsLim)
                yAxis.setLooseLim(nodeYCoor.Min(), nodeYCoor.Max());
            else
                yAxis.pretty();

            box.axes[0] = xAxis;
            box.axes[1] = yAxis;
            var g = box.initDraw();
            Brush nodeColor = new SolidBrush(Color.Black);
            Brush elemColor = new SolidBrush(Color.Blue);
            Font nf = legendFont;

            // lines first        

            Pen pe;
            // Integer halving, so a trailing odd entry is ignored.
            for (int i = 0; i < faceNodes.Length / 2; i++)
            {
                int n0 = faceNodes[i * 2];
                int n1 = faceNodes[i * 2 + 1];                

                Point p0 = new Point(box.x2pc(nodeXCoor[n0]), box.y2pc(nodeYCoor[n0]));
                Point p1 = new Point(box.x2pc(nodeXCoor[n1]), box.y2pc(nodeYCoor[n1]));

                // A face is drawn when either end node lies within the axis limits; the other end
                // may lie outside.
                if (nodeXCoor[n0] >= xAxis.min && nodeXCoor[n0] <= xAxis.max && nodeYCoor[n0] >= yAxis.min && nodeYCoor[n0] <= yAxis.max ||
                    nodeXCoor[n1] >= xAxis.min && nodeXCoor[n1] <= xAxis.max && nodeYCoor[n1] >= yAxis.min && nodeYCoor[n1] <= yAxis.max)
                {
                    if (faceTypes[i] == 0)
                        pe = new Pen(Color.Black, lineWidth[0]);
                    else if (faceTypes[i] == 99)
                        pe = new Pen(Color.Blue, lineWidth[0]);
                    else
                        pe = new Pen(defaultColor[faceTypes[i]], lineWidth[0]);

                    g.DrawLine(pe, p0, p1);
                }

                // Face numbers sit at the face midpoint with a border. plotNo skips any midpoint
                // outside the limits, even when the face line was drawn.
                if (addFaceNo)
                    if (i == hlF)
                        plotNo(g, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), i, (nodeXCoor[n0] + nodeXCoor[n1]) / 2, (nodeYCoor[n0] + nodeYCoor[n1]) / 2, true);
                    else
                        plotNo(g, nf, elemColor, i, (nodeXCoor[n0] + nodeXCoor[n1]) / 2, (nodeYCoor[n0] + nodeYCoor[n1]) / 2, true);
            }

            if (addNodeNo)
            {
                for (int i = 0; i < nodeXCoor.Length; i++)
                    if (i == hlN)
                        plotNo(g, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), i, nodeXCoor[i], nodeYCoor[i], false);
                    else
                        plotNo(g, nf, nodeColor, i, nodeXCoor[i], nodeYCoor[i], false);


            }

            Brush elemNoBrush = new SolidBrush(Color.Green);
            // Element numbers need both centre arrays; if either is null they are skipped without
            // error.
            if (addElemNo && elemXCoor != null && elemYCoor != null)
            {
                for (int i = 0; i < elemXCoor.Length; i++)
                    if (i == hlE)
                        plotNo(g, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), i, elemXCoor[i], elemYCoor[i], false);
                    else
                        plotNo(g, nf, elemNoBrush, i, elemXCoor[i], elemYCoor[i], false);
            }

            if ((addVoronoiPnts) && (elemVoronoiX != null) && (elemVoronoiY != null))
            {
                Brush br = new SolidBrush(Color.DarkOrange);

                for (int i = 0; i < elemVoronoiX.Length; i++)
                    g.FillEllipse(br, box.x2pc(elemVoronoiX[i]), box.y2pc(elemVoronoiY[i]), pointSize[0], pointSize[0]);
            }


            return postPlot();
        }

        /// <summary>
        /// Integer labels always get a background box; addBorder only adds its outline.
        /// </summary>
        private void plotNo(Graphics g, Font nf, Brush b, int n, double x, double y, bool addBorder = false)
        {
            plotNo(g, nf, b, n.ToString(), x, y, addBorder, true);
        }

        /// <summary>
        /// Labels whose anchor lies outside the axis limits are skipped. The text is centred on the
        /// point, so a 30 by 10 pixel string at pixel (100, 50) starts at (85, 45). The background
        /// uses the chart's backgroundColor, and the border uses the text brush's colour.
        /// </summary>
        private void plotNo(Graphics g, Font nf, Brush b, string text, double x, double y, bool addBorder = false, bool addBackground = true)
        {
            if (x >= xAxis.min && x <= xAxis.max && y >= yAxis.min && y <= yAxis.max)
            {
                PointF p1 = new PointF(box.x2pc(x), box.y2pc(y));
                var sz = g.MeasureString(text, nf);
                p1.X -= sz.Width / 2;
                p1.Y -= sz.Height / 2;
                if (addBackground)
                {
                    Brush bb = new SolidBrush(backgroundColor);
                    Rectangle rekt = new Rectangle((int)Math.Floor(p1.X), (int)Math.Floor(p1.Y), (int)Math.Ceiling(sz.Width), (int)Math.Ceiling(sz.Height));
                    g.FillRectangle(bb, rekt);
                    if (addBorder)
                        g.DrawRectangle(new Pen(b), rekt);
                }
                g.DrawString(text, nf, b, p1);
            }
        }

        /// <summary>
        /// values holds one entry per element. Steps run in this order: limits, colour scale, z
        /// limits, scale width, split, drawing into the data box, coast lines, composite, colour
        /// scale, composite. The sub-index then goes back to 0.
        /// </summary>
        public Bitmap areaPlot(mesh curMesh, double[] values)
        {
            if (curMesh.noNodesPerElem.Length != values.Length)
                throw new Exception("JChart: meshPlot length of passed values not equal to no elements in mesh.");


            if (autoScale || xAxis.needsLim)
                xAxis.setLooseLim(curMesh.nodeXCoor.Min(), curMesh.nodeXCoor.Max());
            else
                xAxis.pretty();

            if (autoScale || yAxis.needsLim)
                yAxis.setLooseLim(curMesh.nodeYCoor.Min(), curMesh.nodeYCoor.Max());
            else
                yAxis.pretty();

            // Built before any drawing, because getColorFromZVal reads ccs for every element.
            ccs = getColScale(nColorLevels, 0);

            // Loose limits are taken from the data only when zAxis asks for them. pretty then runs
            // in either case.
            if (zAxis.needsLim)
                zAxis.setLooseLim(values.Min(), values.Max());
            zAxis.pretty();

            Pen p1;

            if (colorScaleWidth < 0)
            {
                // A scratch bitmap the size of the box supplies a Graphics just for measuring the
                // z label text.
                using (Bitmap bt = new Bitmap(box.Width, box.Height))
                using (Graphics gt = Graphics.FromImage(bt))
                    colorScaleWidth = zAxis.maxLabelWidth(gt) + 40;
            }

            // setupColorscalePlot does nothing when the cell is already split, so a repeated plot
            // keeps its existing scale column.
            if (colorScaleWidth > 0)
                setupColorscalePlot(colorScaleWidth);


            box.axes[0] = xAxis;
            box.axes[1] = yAxis;
            m_g = box.initDraw();

            p1 = new Pen(Color.Black, 1);
            Brush bb = new SolidBrush(Color.WhiteSmoke);

            for (int elmNo = 0; elmNo < curMesh.noNodesPerElem.Length; elmNo++)
            {

                PointF[] nodes = curMesh.elemNodeCoors(elmNo);
                Point[] nodesPlot = new Point[nodes.Length];
                bool isVisible = false;
                for (int j = 0; j < nodes.Length; j++)
                {
                    nodesPlot[j] = new Point(box.x2pc(nodes[j].X), box.y2pc(nodes[j].Y));
                    // An element is drawn when any of its nodes lies within the axis limits.
                    if ((!isVisible) && nodes[j].X >= xAxis.min && nodes[j].X <= xAxis.max && nodes[j].Y >= yAxis.min && nodes[j].Y <= yAxis.max)
                        isVisible = true;
                }

                if (isVisible)
                {
                    Brush fillBrush = new SolidBrush(getColorFromZVal(values[elmNo]));
                    m_g.FillPolygon(fillBrush, nodesPlot);
                    if (outline)
                        m_g.DrawPolygon(p1, nodesPlot);
                    // The value label sits at the element centre, formatted by formatValue,
                    // without a background.
                    if (plotValue)
                        plotNo(m_g, legendFont, new SolidBrush(Color.Black), formatValue(values[elmNo]), curMesh.elemXCoor[elmNo], curMesh.elemYCoor[elmNo], false, false);
                }

            }

            // Coast lines come after the elements, so land covers them.
            addCoastLines();
            // The data box must be composited now, because drawColorScale switches box to the
            // scale column.
            postPlot();
            if (colorScaleWidth > 0)
                drawColorScale();

            Bitmap result = postPlot();
            // Without this reset, later calls would keep drawing into the colour-scale box.
            m_curSubPlotIdx = 0;
            return result;
        }

        /// <summary>
        /// Values between 0.001 and 1000 get three decimals, so 12.3456 gives "12.346". Everything
        /// else, including every negative value and zero, uses E3: 0.0005 gives "5.000E-004".
        /// </summary>
        private string formatValue(double value)
        {
            if (value > 0.001 && value < 1000)
                return value.ToString("0.000");

            return value.ToString("E3");
        }

        /// <summary>
        /// z holds xN * yN values with x outermost: z[i * yN + j] belongs to (x[i], y[j]). x and y
        /// each need at least two values, and the nearest-node tracking below assumes both ascend.
        /// </summary>
        public Bitmap contourPlot(double[] x, double[] y, double[] z)
        {

            double xMin = x.Min();
            double xMax = x.Max();
            if (autoScale || xAxis.needsLim)
                xAxis.setLooseLim(xMin, xMax);
            else
                xAxis.pretty();

            if (autoScale || yAxis.needsLim)
                yAxis.setLooseLim(y.Min(), y.Max());
            else
                yAxis.pretty();
            int xN = x.Length;
            int yN = y.Length;
            int N = z.Length;
            // Copies of the grid coordinates, passed to the interpolation and spline routines.
            double[] X = Array.ConvertAll(x, Convert.ToDouble);
            double[] Y = Array.ConvertAll(y, Convert.ToDouble);
            double[,] Z = new double[yN, xN];

            //transpose z
            for (int i = 0; i < xN; i++)
            {
                for (int j = 0; j < yN; j++)
                    Z[j, i] = z[i * yN + j];
            }

            int delValCnt = 0;
            for (int i = 0; i < N; i++)
                if (z[i] == delVal)
                    delValCnt++;

            //interpolate missing values
            if (delValCnt > 0 && delValCnt < N)
            {
                // One row per known value: x, y, z. ki finishes at the count minus one, so ki + 1
                // rows are passed.
                double[,] inDat = new double[N - delValCnt, 3];
                int ki = -1;
                for (int i = 0; i < xN; i++)
                {
                    for (int j = 0; j < yN; j++)
                    {
                        if (z[i * yN + j] != delVal)
                        {
                            ki++;
                            inDat[ki, 0] = X[i];
                            inDat[ki, 1] = Y[j];
                            inDat[ki, 2] = Z[j, i];
                        }

                    }
                }

                global::alglib.idwinterpolant interp;
                // The radius is half the distance from the first grid corner (x[0], y[0]) to the
                // last (x[xN-1], y[yN-1]).
                global::alglib.idwbuildmodifiedshepardr(inDat, ki + 1, inDat.GetLength(1) - 1, Math.Sqrt(Math.Pow(X[xN - 1] - x[0], 2) + Math.Pow(Y[yN - 1] - y[0], 2)) / 2, out interp);

                double[] xy = new double[2];

                for (int i = 0; i < xN; i++)
                {
                    for (int j = 0; j < yN; j++)
                    {
                        // Only Z is filled. The original z keeps the markers, and the pixel loop
                        // uses them to blank missing cells.
                        if (Z[j, i] == delVal)
                        {
                            xy[0] = x[i];
                            xy[1] = y[j];
                            Z[j, i] = global::alglib.idwcalc(interp, xy);
                        }
                    }
                }
            }
            ccs = getColScale(nColorLevels, 0);

            // The range comes from the filled grid, so interpolated values count toward the z
            // limits.
            double zMin = double.MaxValue;
            double zMax = double.MinValue;
            for (int i = 0; i < xN; i++)
                for (int j = 0; j < yN; j++)
                {
                    if (Z[j, i] < zMin)
                        zMin = Z[j, i];
                    if (Z[j, i] > zMax)
                        zMax = Z[j, i];

                }

            if (zAxis.needsLim)
                zAxis.setLooseLim(zMin, zMax);
            zAxis.pretty();

            // The label width is measured on the box bitmap of the unsplit cell.
            if (colorScaleWidth < 0)
            {
                using (Graphics gt = Graphics.FromImage(box.plot))
                    colorScaleWidth = zAxis.maxLabelWidth(gt) + 40;
            }

            setupColorscalePlot(colorScaleWidth);
            //Set main plotting area
            box.axes[0] = xAxis;
            box.axes[1] = yAxis;
            box.initDraw();


            // A bicubic spline through every grid value; yN and xN give the row and column counts
            // of Z.
            global::alglib.spline2d.spline2dinterpolant s = new global::alglib.spline2d.spline2dinterpolant();
            global::alglib.spline2d.spline2dbuildbicubic(X, Y, Z, yN, xN, s);


            // m and n are the inner area in pixels; xLen and yLen are data units per pixel. An x
            // range of 0 to 100 over 400 pixels gives 0.25.
            int m = box.RectInner.Width;
            int n = box.RectInner.Height;
            double xLen = (xAxis.max - xAxis.min) / m;
            double yLen = (yAxis.max - yAxis.min) / n;


            // Covers the whole box, margins included; the copy below replaces every pixel of the
            // box bitmap.
            int[] pixels = new int[box.Width * box.Height];




            // xIdx tracks the grid column nearest the pixel. x2 is the midpoint to the next
            // column, and once a pixel passes it the column advances. With x 0, 10, 20: x2 is 5, a
            // pixel at 5.25 moves to column 1, and x2 becomes 15.
            int xIdx = 0;
            double x2 = x[xIdx] + (x[xIdx + 1] - x[xIdx]) / 2;

            // Colour given to pixels whose nearest grid value is missing.
            int c0 = box.backgroundColor.ToArgb();

            for (int i = 0; i < m; i++)
            {
                // x is held within the data range before the spline is evaluated; y is passed
                // without clamping.
                double xPoint = i * xLen + xAxis.min;

                if (xPoint < xMin)
                    xPoint = xMin;

                if (xPoint > xMax)
                    xPoint = xMax;

                // Advances at most one column per pixel. The check on xIdx stops at the last
                // column, where no next midpoint exists.
                if (xPoint > x2 && xIdx < xN - 1)
                {
                    xIdx++;

                    if (xIdx < xN - 1)
                        x2 = x[xIdx] + (x[xIdx + 1] - x[xIdx]) / 2;
                }

                // The row tracking restarts at the bottom row for each pixel column.
                int yIdx = 0;
                double y2 = y[yIdx] + (y[yIdx + 1] - y[yIdx]) / 2;

                for (int j = 0; j < n; j++)
                {
                    if ((j * yLen + yAxis.min) > y2 && yIdx < yN - 1)
                    {
                        yIdx++;

                        if (yIdx < yN - 1)
                            y2 = y[yIdx] + (y[yIdx + 1] - y[yIdx]) / 2;
                    }

                    // The original z, with its markers, is read at the nearest node, so cells that
                    // were missing stay blank after filling.
                    if (z[xIdx * yN + yIdx] != delVal)
                    {


                        double zVal = global::alglib.spline2d.spline2dcalc(s, xPoint, j * yLen + yAxis.min);
                        // Rows are flipped so that j 0, the y minimum, lands on the bottom row of
                        // the inner area. With Width 500, marTop 20, n 400 and marLeft 50, pixel
                        // (0, 0) goes to index 419 × 500 + 50.
                        pixels[(n - 1 - j + box.marTop) * box.Width + i + box.marLeft] = getColorFromZVal(zVal).ToArgb();

                    }
                    else
                        pixels[(n - 1 - j + box.marTop) * box.Width + i + box.marLeft] = c0;


                }

            }


            // Lock the bitmap's bits.
            System.Drawing.Imaging.BitmapData bmpData =
                box.plot.LockBits(new Rectangle(0, 0, box.Width, box.Height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Copy the RGB values back to the bitmap
            Marshal.Copy(pixels, 0, bmpData.Scan0, pixels.Length);

            // Unlock the bits.
            box.plot.UnlockBits(bmpData);




            // Composites the data box before drawColorScale moves box to the scale column.
            postPlot();

            drawColorScale();

            Bitmap result = postPlot();
            m_curSubPlotIdx = 0;
            return result;


        }

        /// <summary>
        /// First stage of an area plot whose image the caller renders. It sets the limits, the
        /// colour scale and a split, and prepares m_g. zAxis gets loose limits from zmin and zmax
        /// without a pretty call.
        /// </summary>
        public void areaPlotInterpolInit(mesh m, double zmin, double zmax)
        {
            m_mesh = m;
            if (autoScale || xAxis.needsLim)
                xAxis.setLooseLim(m.nodeXCoor.Min(), m.nodeXCoor.Max());
            else
                xAxis.pretty();

            if (autoScale || yAxis.needsLim)
                yAxis.setLooseLim(m.nodeYCoor.Min(), m.nodeYCoor.Max());
            else
                yAxis.pretty();

            // Set once here for the unsplit cell. The split below replaces the box objects, which
            // is why the axes are given again afterwards.
            box.axes[0] = xAxis;
            box.axes[1] = yAxis;


            ccs = getColScale(nColorLevels, 0);
            zAxis.setLooseLim(zmin, zmax);

            if (colorScaleWidth < 0)
            {
                using (Bitmap bt = new Bitmap(box.Width, box.Height))
                using (Graphics gt = Graphics.FromImage(bt))
                    colorScaleWidth = zAxis.maxLabelWidth(gt) + 40;
            }

            if (colorScaleWidth > 0)
                setupColorscalePlot(colorScaleWidth);


            box.axes[0] = xAxis;
            box.axes[1] = yAxis;
            m_g = box.initDraw();

            //Set data ratio y/x = 1
            box.plotAspectRatio = true;
        }

        /// <summary>
        /// Second stage. It places the caller's image, adds coast lines, composites the data box,
        /// draws and composites the scale, and ends on sub-index 0. areaPlotInterpolInit must have
        /// run first.
        /// </summary>
        public Bitmap areaPlotInterpolDraw(Bitmap cbm)
        {

            setBitmap(cbm);
            addCoastLines();
            postPlot();
            if (colorScaleWidth > 0)
                drawColorScale();

            Bitmap result = postPlot();
            m_curSubPlotIdx = 0;
            return result;
        }

        /// <summary>
        /// Replaces m_g with a new Graphics on the current box and draws cbm unscaled, its top-left
        /// corner at the margins. cbm should therefore have the inner area's size.
        /// </summary>
        public void setBitmap(Bitmap cbm)
        {
            m_g = Graphics.FromImage(box.plot);
            m_g.DrawImage(cbm, box.marLeft, box.marTop);
        }

        /// <summary>
        /// First stage of the mesh editor views. It sets the limits and m_g without a colour-scale
        /// split; later meshPE calls draw onto m_g and meshPEDraw composites.
        /// </summary>
        public void meshPEInit(mesh m)
        {
            m_mesh = m;
            if (autoScale || xAxis.needsLim)
                xAxis.setLooseLim(m.nodeXCoor.Min(), m.nodeXCoor.Max());
            else
                xAxis.pretty();

            if (autoScale || yAxis.needsLim)
                yAxis.setLooseLim(m.nodeYCoor.Min(), m.nodeYCoor.Max());
            else
                yAxis.pretty();

            box.axes[0] = xAxis;
            box.axes[1] = yAxis;
            m_g = box.initDraw();

            //Set data ratio y/x = 1
            box.plotAspectRatio = true;
        }

        /// <summary>
        /// Coast lines go first, so the faces draw over them. Face lines come from m_mesh.vfn node
        /// pairs and vft types. Boundary types are drawn one pixel wider than type 0.
        /// </summary>
        public void meshPEDrawMesh()
        {
            Brush nodeColor = new SolidBrush(Color.Black);
            Brush elemColor = new SolidBrush(Color.Blue);
            Font nf = legendFont;
            addCoastLines();

            // draw mesh faces first        

            Pen pe;
            for (int i = 0; i < m_mesh.vfn.Length / 2; i++)
            {
                int n0 = m_mesh.vfn[i * 2];
                int n1 = m_mesh.vfn[i * 2 + 1];

                Point p0 = new Point(box.x2pc(m_mesh.nodeXCoor[n0]), box.y2pc(m_mesh.nodeYCoor[n0]));
                Point p1 = new Point(box.x2pc(m_mesh.nodeXCoor[n1]), box.y2pc(m_mesh.nodeYCoor[n1]));

                // A face is drawn when either end node lies within the axis limits.
                if (m_mesh.nodeXCoor[n0] >= xAxis.min && m_mesh.nodeXCoor[n0] <= xAxis.max && m_mesh.nodeYCoor[n0] >= yAxis.min && m_mesh.nodeYCoor[n0] <= yAxis.max ||
                    m_mesh.nodeXCoor[n1] >= xAxis.min && m_mesh.nodeXCoor[n1] <= xAxis.max && m_mesh.nodeYCoor[n1] >= yAxis.min && m_mesh.nodeYCoor[n1] <= yAxis.max)
                {
                    if (m_mesh.vft[i] == 0)
                        pe = new Pen(Color.Black, lineWidth[0]);
                    else if (m_mesh.vft[i] == 99)
                        pe = new Pen(Color.Blue, lineWidth[0] + 1);
                    else
                        pe = new Pen(defaultColor[m_mesh.vft[i]], lineWidth[0]+ 1);

                    m_g.DrawLine(pe, p0, p1);
                }

            }
        }

        /// <summary>
        /// Uses a fixed three-colour scale at 80 percent opacity. It clamps angles in place to 0
        /// through 10, changing the caller's array, and fixes zAxis to 0 through 10 before filling
        /// the elements. No colour-scale column is drawn.
        /// </summary>
        public void meshPEDrawAngles(double[] angles)
        {
            ccs = new Color[] { Color.DarkOliveGreen, Color.DarkGoldenrod, Color.DarkRed };
            ccs = colors2Transparent(ccs, 20);

            // angles needs at least m_mesh.noe entries.
            for (int i = 0; i < m_mesh.noe; i++)
            {
                if (angles[i] > 10)
                    angles[i] = 10;
                else if (angles[i] < 0)
                    angles[i] = 0;
            }
                

            zAxis.min = 0;
            zAxis.max = 10;

            addColorCodesElems(angles);
        }

        /// <summary>
        /// Final stage of the meshPE calls: composites the box bitmap drawn through m_g onto the
        /// canvas.
        /// </summary>
        public Bitmap meshPEDraw()
        {
            return postPlot();
        }

        /// <summary>
        /// Either bordered face numbers at the face midpoints, or a pointSize dot whose bounding
        /// box starts at each midpoint.
        /// </summary>
        public void meshPEAddFaces(bool numbers = true)
        {
            Brush elemColor = new SolidBrush(Color.Blue);
            for (int i = 0; i < m_mesh.vfn.Length / 2; i++)
            {
                int n0 = m_mesh.vfn[i * 2];
                int n1 = m_mesh.vfn[i * 2 + 1];

                if (numbers)
                    plotNo(m_g, legendFont, elemColor, i, (m_mesh.nodeXCoor[n0] + m_mesh.nodeXCoor[n1]) / 2, (m_mesh.nodeYCoor[n0] + m_mesh.nodeYCoor[n1]) / 2, true);
                else
                {
                    Rectangle r1 = new Rectangle(box.x2pc((m_mesh.nodeXCoor[n0] + m_mesh.nodeXCoor[n1]) / 2), box.y2pc((m_mesh.nodeYCoor[n0] + m_mesh.nodeYCoor[n1]) / 2), pointSize[0], pointSize[0]);
                    m_g.FillEllipse(elemColor, r1);
                }
            }
        }

        /// <summary>
        /// Highlights face f in red, with a bold number or a ring pointSize plus twice lineWidth
        /// across. Call it after meshPEAddFaces so it lies on top.
        /// </summary>
        public void meshPEhighlightFace(int f, bool numbers = true)
        {
            int n0 = m_mesh.vfn[f * 2];
            int n1 = m_mesh.vfn[f * 2 + 1];

            if (numbers)
                plotNo(m_g, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), f, (m_mesh.nodeXCoor[n0] + m_mesh.nodeXCoor[n1]) / 2, (m_mesh.nodeYCoor[n0] + m_mesh.nodeYCoor[n1]) / 2, true);
            else
            {
                Rectangle r1 = new Rectangle(box.x2pc((m_mesh.nodeXCoor[n0] + m_mesh.nodeXCoor[n1]) / 2), box.y2pc((m_mesh.nodeYCoor[n0] + m_mesh.nodeYCoor[n1]) / 2), pointSize[0] + lineWidth[0] * 2, pointSize[0] + lineWidth[0] * 2);
                m_g.DrawEllipse(new Pen(Color.Red, lineWidth[0]), r1);
            }
        }

        /// <summary>
        /// Either node numbers or dots centred on the nodes.
        /// </summary>
        public void meshPEAddNodes(bool numbers = true)
        {
            Brush nodeColor = new SolidBrush(Color.Black);

            for (int i = 0; i < m_mesh.nodeXCoor.Length; i++)
            {
                if (numbers)
                    plotNo(m_g, legendFont, nodeColor, i, m_mesh.nodeXCoor[i], m_mesh.nodeYCoor[i], false);
                else
                {
                    Rectangle r1 = new Rectangle(box.x2pc(m_mesh.nodeXCoor[i]) - pointSize[0] / 2, box.y2pc(m_mesh.nodeYCoor[i]) - pointSize[0] / 2, pointSize[0], pointSize[0]);
                    m_g.FillEllipse(nodeColor, r1);
                }
            }

        }

        /// <summary>
        /// The ring is centred on the node and extends lineWidth beyond the normal dot on each
        /// side.
        /// </summary>
        public void meshPEhighlightNode(int n, bool numbers = true)
        {
            if (numbers)
                plotNo(m_g, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), n, m_mesh.nodeXCoor[n], m_mesh.nodeYCoor[n], false);
            else
            {
                Rectangle r1 = new Rectangle(box.x2pc(m_mesh.nodeXCoor[n]) - pointSize[0] / 2 - lineWidth[0], box.y2pc(m_mesh.nodeYCoor[n]) - pointSize[0] / 2 - lineWidth[0], pointSize[0] + lineWidth[0] * 2, pointSize[0] + lineWidth[0] * 2);
                m_g.DrawEllipse(new Pen(Color.Red, lineWidth[0]), r1);
            }
        }

        /// <summary>
        /// Element numbers or dots at the element centres, in green.
        /// </summary>
        public void meshPEAddElems(bool numbers = true)
        {
            Brush elemNoBrush = new SolidBrush(Color.Green);
            for (int i = 0; i < m_mesh.elemXCoor.Length; i++)
            {

                if (numbers)
                    plotNo(m_g, legendFont, elemNoBrush, i, m_mesh.elemXCoor[i], m_mesh.elemYCoor[i], false);
                else
                {
                    Rectangle r1 = new Rectangle(box.x2pc(m_mesh.elemXCoor[i]) - pointSize[0] / 2, box.y2pc(m_mesh.elemYCoor[i]) - pointSize[0] / 2, pointSize[0], pointSize[0]);
                    m_g.FillEllipse(elemNoBrush, r1);
                }
            }
        }

        /// <summary>
        /// Groups faces by boundary type, 1 through 98, and writes each type number at the mean of
        /// all its face end points, in that type's colour. vals counts end points, two per face.
        /// Faces of type 3 with x ends 0 and 2, and 4 and 6, give 12 / 4, so the label sits at x 3.
        /// </summary>
        public void meshPEAddBndNo()
        {
            List<double> xSum = new List<double>();
            List<double> ySum = new List<double>();
            List<int> vals = new List<int>();
            List<int> bndNo = new List<int>();

            for (int i = 0; i < m_mesh.vfn.Length / 2; i++)
            {
                if (m_mesh.vft[i] > 0 && m_mesh.vft[i] < 99)
                {
                    int n0 = m_mesh.vfn[i * 2];
                    int n1 = m_mesh.vfn[i * 2 + 1];

                    // bndNo, vals, xSum and ySum are parallel lists, so the same index picks the
                    // running sums of one type.
                    if (bndNo.Contains(m_mesh.vft[i]))
                    {
                        int idx = bndNo.IndexOf(m_mesh.vft[i]);
                        vals[idx] = vals[idx] + 2;
                        xSum[idx] = xSum[idx] + m_mesh.nodeXCoor[n0] + m_mesh.nodeXCoor[n1];
                        ySum[idx] = ySum[idx] + m_mesh.nodeYCoor[n0] + m_mesh.nodeYCoor[n1];
                    }
                    else
                    {
                        bndNo.Add(m_mesh.vft[i]);
                        vals.Add(2);
                        xSum.Add(m_mesh.nodeXCoor[n0] + m_mesh.nodeXCoor[n1]);
                        ySum.Add(m_mesh.nodeYCoor[n0] + m_mesh.nodeYCoor[n1]);
                    }

                }

            }

            for (int i = 0; i < xSum.Count; i++)
            {
                Brush b = new SolidBrush(defaultColor[bndNo[i]]);
                plotNo(m_g, legendFont, b, bndNo[i], xSum[i] / vals[i], ySum[i] / vals[i], false);

            }

        }

        public void meshPEhighlightElem(int e, bool numbers = true)
        {
            if (numbers)
                plotNo(m_g, new Font("Arial", 8, FontStyle.Bold), new SolidBrush(Color.Red), e, m_mesh.elemXCoor[e], m_mesh.elemYCoor[e], false);
            else
            {
                Rectangle r1 = new Rectangle(box.x2pc(m_mesh.elemXCoor[e]) - pointSize[0] / 2 - lineWidth[0], box.y2pc(m_mesh.elemYCoor[e]) - pointSize[0] / 2 - lineWidth[0], pointSize[0] + lineWidth[0] * 2, pointSize[0] + lineWidth[0] * 2);
                m_g.DrawEllipse(new Pen(Color.Red, lineWidth[0]), r1);
            }
        }

        /// <summary>
        /// Draws each element's Voronoi point, green where eIsAcute is true and red otherwise or
        /// when it is null. For each of the m_mesh.nivf element pairs in vfe it draws a grey line
        /// between their points, labelled at its midpoint with anglesVF rounded to a whole number.
        /// </summary>
        public void meshPEAddVoronoiPnts(bool[] eIsAcute)
        {
            Brush bga = new SolidBrush(Color.DarkGreen);
            Brush bgb = new SolidBrush(Color.DarkRed);
            Pen pe = new Pen(Color.Gray, 1f);

            int[] x = new int[m_mesh.noe];
            int[] y = new int[m_mesh.noe];
            
            int s = pointSize[0] / 2;
            for (int i = 0; i < m_mesh.noe; i++)
            {
                x[i] = box.x2pc(m_mesh.eVoronoiX[i]);
                y[i] = box.y2pc(m_mesh.eVoronoiY[i]);

                
                m_g.FillEllipse(eIsAcute != null && eIsAcute[i] ? bga : bgb, x[i] - s, y[i] - s, pointSize[0], pointSize[0]);
            }
            

            Brush b1 = new SolidBrush(Color.Gray);
            Brush b0 = new SolidBrush(backgroundColor);

            for (int i = 0; i < m_mesh.nivf; i++)
            {
                int n0 = m_mesh.vfe[i * 2];
                int n1 = m_mesh.vfe[i * 2 + 1];

                m_g.DrawLine(pe, x[n0], y[n0], x[n1], y[n1]);

                // The midpoint uses integer pixel coordinates, so it may sit half a pixel off.
                PointF pcc = new PointF(((x[n0] + x[n1]) / 2), ((y[n0] + y[n1]) / 2));
                string text = m_mesh.anglesVF[i].ToString("0");
                var sz = m_g.MeasureString(text, legendFont);
                pcc.X -= sz.Width / 2;
                pcc.Y -= sz.Height / 2;
                
                Rectangle rekt = new Rectangle((int)Math.Floor(pcc.X), (int)Math.Floor(pcc.Y), (int)Math.Ceiling(sz.Width), (int)Math.Ceiling(sz.Height));
                m_g.FillRectangle(b0, rekt);
                m_g.DrawString(text, legendFont, b1, pcc);

            }

        }

        /// <summary>
        /// Reads the shapefile on every call and draws onto m_g, so a stage that sets m_g must run
        /// first. Every shape is cast to a polygon.
        /// </summary>
        public void addCoastLines()
        {
           
            if (coastLines && coastlineFile != "" && File.Exists(coastlineFile))
            {
                Brush bg = new SolidBrush(Color.FromArgb(255, 180, 215, 158));
                Pen pe = new Pen(Color.FromArgb(128, 128, 128), 1);

                // The second argument is an OLE DB connection string template whose {0} receives
                // the data source.
                var shapefile = new Shapefile(coastlineFile, "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=dBase IV");
                foreach (var shape in shapefile)
                {
                    foreach (PointD[] part in ((ShapePolygon)shape).Parts)
                    {
                        bool pointsVisible = false;

                        foreach (var pnt in part)
                        {
                            // A part is drawn only when at least one vertex lies strictly inside
                            // the axis limits; its whole outline is then drawn, even the parts
                            // beyond the limits.
                            if (pnt.X > xAxis.min && pnt.X < xAxis.max && pnt.Y > yAxis.min && pnt.Y < yAxis.max)
                            {
                                pointsVisible = true;
                                break;
                            }
                        }

                        if (pointsVisible)
                        {
                            Point[] pts = new Point[part.Length];
                            for (int i = 0; i < part.Length; i++)
                                pts[i] = new Point(box.x2pc(part[i].X), box.y2pc(part[i].Y));
                            m_g.FillPolygon(bg, pts);
                            m_g.DrawPolygon(pe, pts);
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Fills each visible element of m_mesh with its value's colour, without the outline or
        /// value labels that areaPlot adds.
        /// </summary>
        private void addColorCodesElems(double[] values)
        {
            Brush bb = new SolidBrush(Color.WhiteSmoke);

            for (int elmNo = 0; elmNo < m_mesh.noNodesPerElem.Length; elmNo++)
            {

                PointF[] nodes = m_mesh.elemNodeCoors(elmNo);
                Point[] nodesPlot = new Point[nodes.Length];
                bool isVisible = false;
                for (int j = 0; j < nodes.Length; j++)
                {
                    nodesPlot[j] = new Point(box.x2pc(nodes[j].X), box.y2pc(nodes[j].Y));
                    if ((!isVisible) && nodes[j].X >= xAxis.min && nodes[j].X <= xAxis.max && nodes[j].Y >= yAxis.min && nodes[j].Y <= yAxis.max)
                        isVisible = true;
                }

                if (isVisible)
                {
                    Brush fillBrush = new SolidBrush(getColorFromZVal(values[elmNo]));
                    m_g.FillPolygon(fillBrush, nodesPlot);
                }

            }
        }

        /// <summary>
        /// Maps a value linearly onto the ccs indices and clamps values outside the z limits to the
        /// end colours. With 50 colours, min 0 and range 10, a value of 2.5 gives (int)(49 × 0.25),
        /// index 12.
        /// </summary>
        private Color getColorFromZVal(double zVal)
        {
            if (zVal == delVal)
                return delValColor;

            int colIdx = (int)((ccs.Length-1) * (zVal - zAxis.min) / zAxis.range);
            if (colIdx > ccs.Length - 1) colIdx = ccs.Length - 1;
            if (colIdx < 0) colIdx = 0;
            return ccs[colIdx];
        }
        
        /// <summary>
        /// Leaves the sub-index at 1; callers must set it back to 0. The horizontal axis is a dummy
        /// from 0 to 1, and zAxis supplies the vertical labels.
        /// </summary>
        private void drawColorScale()
        {
            m_curSubPlotIdx = 1;
            box.axes[0] = new plotAxis(0);
            box.axes[0].min = 0;
            box.axes[0].max = 1;
            box.axes[1] = zAxis;
            Graphics g = box.initDraw();

            // Divides the inner height into nColorLevels - 1 steps and stacks one band per level
            // from the inner bottom up, as getColorFromZVal maps z; the last band, the colour of
            // the z maximum alone, lies in the top margin. nColorLevels must be at least 2 and no
            // larger than ccs.Length.
            double ss = (double)(box.Height - box.marTop - box.marBot) / (nColorLevels - 1);
            for (int i = 0; i < nColorLevels; i++)
            {
                g.FillRectangle(new SolidBrush(ccs[i]), box.marLeft, (float)(box.Height - box.marBot - (i + 1) * ss), box.Width - box.marLeft - box.marRight, (float)ss);
            }

        }

        /// <summary>
        /// The order matters: the box first draws its frame, then the legend goes onto the box
        /// bitmap, and only then is it copied onto the canvas at the box position. The result is
        /// the shared canvas, not a copy.
        /// </summary>
        private Bitmap postPlot()
        {
            box.Draw();
            using (Graphics g = Graphics.FromImage(box.plot))
                drawLegend(g);
            using (Graphics g = Graphics.FromImage(plot))
                g.DrawImage(box.plot, box.Left, box.Top);
            return plot;
        }

        /// <summary>
        /// Alpha is (100 - percent) × 255 / 100 in integer arithmetic, so 20 percent gives 204. The
        /// colour channels are kept.
        /// </summary>
        private Color[] colors2Transparent(Color[] cs, int percentTransparency)
        {
            Color[] ccs = new Color[cs.Length];
            for (int i = 0;i < cs.Length; i++)
            {
                ccs[i] = Color.FromArgb((100 - percentTransparency) * 255 / 100, cs[i].R, cs[i].G, cs[i].B);
            }
            return ccs;
        }

        /// <summary>
        /// Spreads n colours evenly over the pal segments. c1ix stays below pal.Length - 1, so c1ix
        /// + 1 is always valid. With three anchors and n 4, the results are anchor 0, the midpoint
        /// of 0 and 1, anchor 1, and the midpoint of 1 and 2, so the last anchor itself is never
        /// reached.
        /// </summary>
        private Color[] getColScale(int n, int percentTransparency)
        {
            Color[] cs = new Color[n];
            for (int i = 0; i < n; i++)
            {
                int c1ix = (int)Math.Floor(((double)i) * (pal.Length - 1) / n);

                Color c1 = pal[c1ix];
                Color c2 = pal[c1ix + 1];

                double p1 = (double)c1ix / (pal.Length - 1) * n;
                double p2 = (c1ix + 1.0) / (pal.Length - 1) * n;

                double k2 = (i - p1) / (p2 - p1);
                double k1 = 1 - k2;

                cs[i] = Color.FromArgb((100-percentTransparency) * 255 / 100, (int)(c1.R * k1 + c2.R * k2), (int)(c1.G * k1 + c2.G * k2), (int)(c1.B * k1 + c2.B * k2));
            }
            return cs;
        }
        /// <summary>
        /// Helper function that cen be use to get coordinates of top, bottom lef, right or middle test position.
        /// </summary>
        /// <param name="pos">Text representation of position</param>
        /// <param name="lh">Text height in pixels</param>
        /// <param name="lw">Text width in pixels</param>
        /// <returns></returns>
        private Point getCoordsFromStrPos(string pos, int lh, int lw)
        {
            Point p0 = new Point();
            string po = pos.ToLower();
            //vertical pos
            if (po.StartsWith("top"))
                p0.Y = box.y2pc(yAxis.max);
            else if (po.StartsWith("bottom"))
                p0.Y = box.y2pc(yAxis.min) - lh - 1;
            else if (po.StartsWith("middel"))
                p0.Y = box.y2pc(yAxis.min + (yAxis.max - yAxis.min) / 2) - lh / 2;
            //horizontal pos
            if (po.EndsWith("left"))
                p0.X = box.x2pc(xAxis.min) + 1;
            else if (po.EndsWith("right"))
                p0.X = box.x2pc(xAxis.max) - lw;
            else if (po.EndsWith("middel"))
                p0.X = box.x2pc(xAxis.min + (xAxis.max - xAxis.min) / 2) - lw / 2;
            else if (po.Contains(','))
            {
                int[] xy = JTools.csv2intArr(po);
                p0.X = xy[0];
                p0.Y = xy[1];
            }
            else
                p0 = new Point(box.x2pc(xAxis.min), box.y2pc(yAxis.max));

            return p0;
        }

        /// <summary>
        /// Sizes the box to fit all rows: the height is the paddings plus each row's text height
        /// and top padding, and the width is the widest text plus the 20-pixel sample slot. Each
        /// row shows a line and a marker in series i's styles, so the rows match timeseriesPlot's
        /// series.
        /// </summary>
        private void drawLegend(Graphics g)
        {
            if (legendtext.Length == 0)
                return;

            int padTop = 2;
            int padBot = 2;
            int lineLen = 20;

            int legendRectWidth = 0;
            int legendtextH = padTop + padBot;
            for (int i = 0; i < legendtext.Length; i++)
            {
                SizeF ss = g.MeasureString(legendtext[i], legendFont);
                legendtextH += (int)ss.Height + padTop;
                if (legendRectWidth < ss.Width + lineLen)
                    legendRectWidth = (int)ss.Width + lineLen;
            }

            Point p0 = getCoordsFromStrPos(legendPos, legendtextH, legendRectWidth);

            Brush textBrush = new SolidBrush(Color.Black);
            if (legendBackgroundColor != Color.Transparent)
                g.FillRectangle(new SolidBrush(legendBackgroundColor), p0.X, p0.Y, legendRectWidth, legendtextH);

            if (legendBoxLineColor != Color.Transparent)
                g.DrawRectangle(new Pen(legendBoxLineColor, box.lineWidth), p0.X, p0.Y, legendRectWidth, legendtextH);

            int v = p0.Y + padBot;
            for (int i = 0; i < legendtext.Length; i++)
            {
                int tHeight = (int)g.MeasureString(legendtext[i], legendFont).Height;
                g.DrawString(legendtext[i], legendFont, textBrush, p0.X + lineLen, v);
                // The line sample spans the slot with the bottom padding at each end and is
                // centred vertically on the text row.
                if (lines[i % lines.Length])
                    g.DrawLine(new Pen(lineColor[i % lineColor.Length], lineWidth[i % lineWidth.Length]), p0.X + padBot, v + tHeight / 2 - lineWidth[i % lineWidth.Length] / 2, p0.X + lineLen - padBot, v + tHeight / 2 - lineWidth[i % lineWidth.Length] / 2);

                if (points[i % points.Length])
                {
                    Brush pointColorBrush = new SolidBrush(pointColor[i % pointColor.Length]);
                    int pointSizeNow = pointSize[i % pointSize.Length];
                    // The marker is centred in the sample slot, over the line sample.
                    int xx = p0.X + lineLen / 2 - pointSizeNow / 2;
                    int yy = v + tHeight / 2 - pointSizeNow / 2;
                    switch (pointMarker[i % pointMarker.Length])
                    {
                        case pointStyle.circle:
                            g.FillEllipse(pointColorBrush, xx, yy, pointSizeNow, pointSizeNow);
                            break;
                        case pointStyle.square:
                            g.FillRectangle(pointColorBrush, xx, yy, pointSizeNow, pointSizeNow);
                            break;
                        case pointStyle.triangleUp:
                            Point[] trPnt = new Point[] { new Point(xx, yy), new Point(xx + pointSizeNow, yy), new Point(xx + pointSizeNow / 2, yy + pointSizeNow) };
                            g.FillPolygon(pointColorBrush, trPnt);
                            break;
                    }
                }
                v += tHeight + padTop;
            }
        }

    }
}
