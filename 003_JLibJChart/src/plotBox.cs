/*
 * Draws the frame of one chart panel into its own Bitmap: background, margins, border lines, axis
 * ticks and labels, the title and an optional aspect ratio. x2pc and y2pc turn data values into
 * pixels by mapping the limits of axes[0] and axes[1] onto the area inside the margins, with y
 * flipped so that larger values sit higher. initDraw settles the margins, fills the data area with
 * backgroundColor and returns a Graphics on the bitmap. Draw then paints the margins over anything
 * drawn beyond the data area and adds the frame and labels, using the margins that initDraw fixed.
 * Top and Left only position the panel through Rect, while all drawing uses bitmap-local pixels.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace JLib.JChart
{
    public class plotBox
    {
        public Bitmap plot;
        public Color backgroundColor = Color.White;
        public Color marginBackgroundColor = Color.White;
        public Color lineColor = Color.Black;
        /// <summary>
        /// Entries 0 to 3 draw the bottom, left, top and right borders in Draw.
        /// </summary>
        public bool[] lines = new bool[4] { true, true, false, false };
        public float lineWidth = 1;
        /// <summary>
        /// A value of -1 means automatic, and checkMargins replaces each negative margin. Values of
        /// zero or more are kept as set.
        /// </summary>
        public int marLeft = -1;
        public int marRight = -1;
        public int marTop = -1;
        public int marBot = -1;
        public int Top { get { return m_Top; } }
        public int Left { get { return m_Left; } }
        private int m_Top;
        private int m_Left;
        /// <summary>
        /// Draw handles every non-null slot. Slot 0 is horizontal at the bottom and slot 1 vertical
        /// at the left, while other slots go to the top or right. x2pc and y2pc always map through
        /// slots 0 and 1.
        /// </summary>
        public plotAxis[] axes = new plotAxis[4];
        private int xAxisIdx;
        private int yAxisIdx = 1;
        public bool plotAspectRatio;

        public string title = "";
        public Font titleFont = new Font("Arial", 10);
        public int titleOffset = 4;
        public Color titleColor = Color.Black;

        public plotBox(int Top, int Left, int Width, int Height)
        {
            this.plot = new Bitmap(Width, Height);
            m_Top = Top;
            m_Left = Left;
        }

        public Rectangle Rect
        {
            get { return new Rectangle(m_Left, m_Top, plot.Width, plot.Height); }
            // Setting Rect, like setting Size, replaces the bitmap with a new blank one, so
            // anything already drawn is lost.
            set
            {
                this.m_Top = value.Top;
                this.m_Left = value.Left;
                this.plot = new Bitmap(value.Width, value.Height);
            }
        }

        public Rectangle RectInner
        {
            get { return new Rectangle(m_Left + marLeft, m_Top + marTop, plot.Width - marLeft - marRight, plot.Height - marTop - marBot); }
        }

        public Size Size
        {
            get { return new Size(plot.Width, plot.Height); }
            set { this.plot = new Bitmap(value.Width, value.Height); }
        }
        public int Width { get { return plot.Width; } }
        public int Height { get { return plot.Height; } }

        public bool pointIsInside(Point p)
        {
            // Points on the bitmap's edges count as outside, so x = 0 or x = Width returns false.
            return !(p.X <= 0 || p.X >= plot.Width || p.Y <= 0 || p.Y >= plot.Height);
        }

        public int x2pc(double val)
        {
            // With marLeft 40, marRight 5 and width 245, the inner width is 200. On an axis from 0
            // to 10, the value 5 maps to 40 + 100 = 140, truncated toward zero.
            return (int)(marLeft + (plot.Width - marLeft - marRight) * (val - axes[xAxisIdx].min) / axes[xAxisIdx].range);
        }

        public int y2pc(double val)
        {
            double height = plot.Height - marTop - marBot;
            // With marTop 20, marBot 30 and height 250, the inner height is 200. The axis minimum
            // maps to 220 and the maximum to 20.
            return (int)(marTop + (height - height * (val - axes[yAxisIdx].min) / axes[yAxisIdx].range));
        }

        public Graphics initDraw()
        {
            Graphics g = Graphics.FromImage(plot);

            // The margins must be settled before x2pc and y2pc run, because -1 margins would shift
            // the mapping.
            checkMargins(g);

            // FillRectangle takes a width and a height, the distance to the far corner.
            g.FillRectangle(new SolidBrush(backgroundColor), x2pc(axes[xAxisIdx].min), y2pc(axes[yAxisIdx].max), x2pc(axes[xAxisIdx].max) - x2pc(axes[xAxisIdx].min), y2pc(axes[yAxisIdx].min) - y2pc(axes[yAxisIdx].max));

            return g;
        }

        public Graphics initDraw(int Width, int Height)
        {
            // The bitmap is replaced, but margins already settled by an earlier call are kept.
            plot = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(plot);

            checkMargins(g);

            g.FillRectangle(new SolidBrush(backgroundColor), x2pc(axes[xAxisIdx].min), y2pc(axes[yAxisIdx].max), x2pc(axes[xAxisIdx].max) - x2pc(axes[xAxisIdx].min), y2pc(axes[yAxisIdx].min) - y2pc(axes[yAxisIdx].max));

            return g;
        }

        public void checkMargins(Graphics g)
        {
            //Determine appropriate margin sizes (if they haven't been changed manually
            
            if (marTop < 0)
            {
                marTop = 20;
            }

            if (marRight < 0)
            {
                marRight = 5;
            }

            if (marLeft < 0)
            {
                if (axes[yAxisIdx] != null)
                {
                    // The left margin is the widest y label minus the negative label offset, plus
                    // 5 px. A 30 px label with offset -7 gives 42.
                    marLeft = axes[yAxisIdx].maxLabelWidth(g) - axes[yAxisIdx].tickmarkLabelOffset + 5;
                    
                }
                else
                {
                    marLeft = 40;
                }
            }

            if (marBot<0)
            {
                if (axes[xAxisIdx] != null)
                {
                    // The bottom margin is the label height, or the widest label when labels are
                    // vertical, plus the offset gap and 5 px.
                    marBot = axes[xAxisIdx].maxLabelHeight(g) - axes[xAxisIdx].tickmarkLabelOffset + 5;
                   
                }
                else
                {
                    marBot = 25;
                }
            }
        }

        public void Draw()
        {
            Graphics g = Graphics.FromImage(plot);

            //Color the margins appropriately
            Brush marginBrush = new SolidBrush(marginBackgroundColor);
            // These rectangles reach past the bitmap, and GDI+ clips them. They cover anything
            // drawn outside the inner area.
            g.FillRectangle(marginBrush, 0, plot.Height - this.marBot, plot.Width, plot.Height);
            g.FillRectangle(marginBrush, 0, 0, this.marLeft, plot.Height);
            g.FillRectangle(marginBrush, 0, 0, plot.Width, this.marTop);
            g.FillRectangle(marginBrush, this.plot.Width - this.marRight, 0, plot.Width, plot.Height);

            Pen p = new Pen(lineColor);
            p.Width = lineWidth;
            //Draw the bordering lines
            if (lines[0]) { g.DrawLine(p, marLeft, Height - marBot, Width - marRight, Height - marBot); }
            if (lines[1]) { g.DrawLine(p, marLeft, Height - marBot, marLeft, marTop); }
            if (lines[2]) { g.DrawLine(p, marLeft, marTop, Width - marRight, marTop); }
            if (lines[3]) { g.DrawLine(p, Width - marRight, Height - marBot, Width - marRight, marTop); }

            //Draw the tickmarks
            for (int a=0; a<axes.Length; a++)
            {
                if (axes[a]!=null)
                {
                    if (axes[a].drawLabels || axes[a].drawTicks)
                    {
                        StringFormat format = new StringFormat();
                        Brush tickmarkBrush = new SolidBrush(this.axes[a].tickmarkColor);

                        double x = 0;
                        double y = 0;

                        if (axes[a].Orientation == 0)
                        {
                            format.LineAlignment = StringAlignment.Near;
                            format.Alignment = StringAlignment.Center;

                            // Slot 0 sits on the bottom edge of the data area, and other
                            // horizontal axes sit on its top edge.
                            y = (a == 0) ? this.Height - this.marBot: this.marTop;

                            if (axes[a].labelOrientation == 1)
                            {
                                format.LineAlignment = StringAlignment.Center; 
                                format.Alignment = StringAlignment.Near;
                                // With labelOrientation 1, the label is drawn as vertical text.
                                format.FormatFlags = StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical;
                            }
                        }
                        else
                        {
                            format.LineAlignment = StringAlignment.Center;
                            format.Alignment = StringAlignment.Far;

                            // Slot 1 sits at the left margin, and other vertical axes at the right
                            // margin.
                            x = (a == 1) ? marLeft : Width - marRight;
                        }
                        
                        for (int t = 0; t < axes[a].tickMarks.Length; t++)
                        {
                            if (axes[a].Orientation == 0)
                            {
                                // The tick position comes from x2pc, which uses the limits of slot
                                // 0 whichever axis is being drawn.
                                x = x2pc(axes[a].tickMarks[t]);

                                if (axes[a].drawTicks)
                                {
                                    // Horizontal-axis ticks run downward from the axis by
                                    // tickmarkLength, shifted by tickmarkOffset.
                                    g.DrawLine(p, (float)x, (float)y + axes[a].tickmarkOffset, (float)x, (float)y + axes[a].tickmarkLength + axes[a].tickmarkOffset);
                                }
                                if (axes[a].drawLabels)
                                {
                                    g.DrawString(axes[a].tickMark(t), axes[a].tickmarkFont, tickmarkBrush, new PointF((float)x, (float)y - axes[a].tickmarkLabelOffset), format);
                                }
                            }
                            else
                            {
                                y = y2pc(axes[a].tickMarks[t]);
                                if (axes[a].drawTicks)
                                {
                                    // Vertical-axis ticks run leftward from the axis line.
                                    g.DrawLine(p, (float)x - axes[a].tickmarkOffset, (float)y, (float)x - axes[a].tickmarkLength - axes[a].tickmarkOffset, (float)y);
                                } 
                                if (axes[a].drawLabels)
                                {
                                    // With the default offset of -7 and far alignment, labels end
                                    // 7 px left of the axis line and are centred on the tick.
                                    g.DrawString(axes[a].tickMark(t), axes[a].tickmarkFont, tickmarkBrush, new PointF((float)x + axes[a].tickmarkLabelOffset, (float)y), format);
                                }
                            }
                        }
                        tickmarkBrush.Dispose();
                        format.Dispose();

                    }
                }
            }

            if (this.title != "")
            {
                var titleSize = g.MeasureString(title, titleFont);
                Brush titleBrush = new SolidBrush(this.titleColor);

                // The title is centred horizontally, titleOffset px below the top of the bitmap.
                g.DrawString(title, titleFont, titleBrush, plot.Width / 2 - titleSize.Width / 2, titleOffset);
                titleBrush.Dispose();
            }

            if (plotAspectRatio)
            {
                // These give pixels per data unit on each axis. At 20 px per unit on x and 10 on
                // y, the label reads "2:1".
                double pcPerXUnit_x = (x2pc(axes[xAxisIdx].max) - x2pc(axes[xAxisIdx].min)) / axes[xAxisIdx].range;
                double pcPerXUnit_y = (y2pc(axes[yAxisIdx].min) - y2pc(axes[yAxisIdx].max)) / axes[yAxisIdx].range;

                string aspectRatio = pcPerXUnit_x > pcPerXUnit_y ? (pcPerXUnit_x / pcPerXUnit_y).ToString("#.#") + ":1" : "1:" + (pcPerXUnit_y / pcPerXUnit_x).ToString("#.#");

                Brush tickmarkBrush = new SolidBrush(this.axes[xAxisIdx].tickmarkColor);

                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Near;
                format.Alignment = StringAlignment.Center;

                // The ratio is drawn centred in the left margin, at the same height as the title.
                g.DrawString(aspectRatio, axes[xAxisIdx].tickmarkFont, tickmarkBrush, marLeft/2, titleOffset, format);
                tickmarkBrush.Dispose();
                format.Dispose();
            }
            marginBrush.Dispose();
            p.Dispose();
            g.Dispose();
        }
    }
}
