/*
 * Drawing helpers for an image overlay. Each small shape class holds its points, pen and brushes
 * and paints itself onto a Graphics at once. ppOverlay keeps a copy of the base bitmap and
 * repaints it to erase earlier shapes, then adds the current section or selection on top. The
 * select methods create the selected object and must run before moveStar, selectStarArmCount or
 * selUpdate, which read it. All drawing goes to the Graphics given to ppOverlay's constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace fsViewer
{
    /// <summary>
    /// Circle marker of radius r around cp. The bounding box starts at cp minus r and is 2r wide,
    /// so cp (50,40) with r 6 gives the box (44,34,12,12).
    /// </summary>
    public class ppCircle
    {
        public Point cp;
        public int r = 6;
        public Pen circPen = new Pen(Color.Red, 3);

        public ppCircle(Point cp, Color col)
        {
            this.cp = cp;
            // Only the colour is replaced, so the pen keeps its width of 3.
            circPen.Color = col;
        }

        public void draw(Graphics g)
        {
            g.DrawEllipse(circPen, cp.X - r, cp.Y - r, r * 2, r * 2);
        }
    }

    public class ppPoly
    {
        public Point[] polyPts;
        /// <summary>
        /// Alpha 100 of 255 leaves the image visible under the fill.
        /// </summary>
        public SolidBrush polyBrush = new SolidBrush(Color.FromArgb(100, Color.Yellow));
        public Pen polyPen = new Pen(Color.Red, 3);

        public ppPoly(Point[] polyPts)
        {
            this.polyPts = polyPts;
        }

        public void draw(Graphics g)
        {
            // The fill is drawn before the outline so that the edge stays on top.
            g.FillPolygon(polyBrush, polyPts);
            g.DrawPolygon(polyPen, polyPts);
        }
    }

    /// <summary>
    /// Open polyline with a filled dot at each vertex. n points give n dots and n-1 segments, with
    /// no segment from last to first.
    /// </summary>
    public class ppSection
    {
        public Point[] secPts;
        public SolidBrush secBrush = new SolidBrush(Color.DarkGreen);
        public Pen secPen = new Pen(Color.DarkGreen, 3);
        public int r = 4;

        public ppSection(Point[] secPts)
        {
            this.secPts = secPts;
        }

        public void draw(Graphics g)
        {
            for (int i = 0; i < secPts.Length; i++)
            {
                g.FillEllipse(secBrush, secPts[i].X - r, secPts[i].Y - r, r * 2, r * 2);
                if (i>0)
                {
                    // Each segment joins the previous point to the current one, so the first point
                    // only gets its dot.
                    g.DrawLine(secPen, secPts[i - 1], secPts[i]);
                } 
            }
        }
    }

    /// <summary>
    /// Star marker: a small circle at the centre and one line to each arm end. With type 0, each
    /// gap between consecutive arms is labelled, plus two outer angles at the arm ends. With type
    /// 1, each arm gets one value near its midpoint.
    /// </summary>
    public class ppStar
    {
        public Point[] starPts;
        public int type;
        public int r = 6;
        public Pen starPen = new Pen(Color.Red, 3);

        public SolidBrush gBrush = new SolidBrush(Color.DarkGreen);
        public SolidBrush rBrush = new SolidBrush(Color.DarkRed);
        public Font angleFont = new Font("Times New Roman", 10, FontStyle.Bold);
        /// <summary>
        /// Pixel distance from the vertex to the centre of an angle label.
        /// </summary>
        private double angleDist = 30;


        public ppStar(Point[] starPts, Color col)
        {
            this.starPts = starPts;
            starPen.Color = col;
        }

        /// <summary>
        /// Places a label at angleDist from cp, in the direction of the midpoint of p1 and p2, then
        /// shifts it by half the text size so the text is centred there. For cp (0,0), p1 (40,0)
        /// and p2 (0,40), the midpoint is (20,20), the unit vector is (0.707,0.707) and the label
        /// centre is about (21.2,21.2).
        /// </summary>
        private Point calcAngleTextPos(Point cp, Point p1, Point p2, Graphics g, string astr) {
            PointF mp = new PointF((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
            PointF center2mp = new PointF(mp.X - cp.X, mp.Y - cp.Y);
            float cm_len = (float)Math.Sqrt(center2mp.X * center2mp.X + center2mp.Y * center2mp.Y);
            PointF unit = new PointF(center2mp.X / cm_len, center2mp.Y / cm_len);
            PointF ctp = new PointF((float)(cp.X + angleDist * unit.X), (float)(cp.Y + angleDist * unit.Y));
            SizeF strdim = g.MeasureString(astr, angleFont);
            ctp.X = ctp.X - (strdim.Width / 2);
            ctp.Y = ctp.Y - (strdim.Height / 2);
            return Point.Round(ctp);
        }

        /// <summary>
        /// The centre is passed on each call and not stored, so the same arms can be redrawn around
        /// a new cp. Null angles skip all labels.
        /// </summary>
        public void draw(Graphics g, Point cp, double[] angles, double[] starOuterAngles)
        {
            g.DrawEllipse(starPen, cp.X - r, cp.Y - r, r * 2, r * 2);
            if (starPts != null)
            {
                foreach (var item in starPts)
                {
                    g.DrawLine(starPen, cp, item);
                }
                // Labels need one angle per arm.
                if (angles != null && angles.Length >= starPts.Length)
                {
                    for (int s = 0; s < starPts.Length; s++)
                    {
                        if (type == 0)
                        {
                            // The last arm pairs with the first, so every gap around the star gets
                            // a label.
                            int next = s + 1;
                            if (next == starPts.Length) {
                                next = 0;
                            }

                            // A negative angle suppresses that label.
                            if (angles[s] >= 0)
                            {
                                string astr = angles[s].ToString("#");
                                // Angles below 90 are drawn green, all others red.
                                g.DrawString(astr, angleFont, (angles[s] < 90) ? gBrush : rBrush, calcAngleTextPos(cp, starPts[s], starPts[next], g, astr));
                            }

                            // Outer angles come two per arm. Index 2s sits at starPts[s] and index
                            // 2s+1 at starPts[next], so s = 1 uses indices 2 and 3. The length
                            // check makes sure both exist.
                            if (starOuterAngles.Length > (s * 2 + 1))
                            {
                                if (starOuterAngles[s*2] >= 0)
                                {
                                    string astr = starOuterAngles[s*2].ToString("#");
                                    g.DrawString(astr, angleFont, (starOuterAngles[s*2] < 90) ? gBrush : rBrush, calcAngleTextPos(starPts[s], starPts[next], cp, g, astr));
                                }

                                if (starOuterAngles[s*2+1] >= 0)
                                {
                                    string astr = starOuterAngles[s*2+1].ToString("#");
                                    g.DrawString(astr, angleFont, (starOuterAngles[s*2+1] < 90) ? gBrush : rBrush, calcAngleTextPos(starPts[next], cp, starPts[s], g, astr));
                                }
                            }
                        }
                        else if (type == 1)
                        {
                            // One decimal place. Values below 5 are green, others red. The text's
                            // top-left corner is at the arm's midpoint.
                            string astr = angles[s].ToString("0.0");
                            g.DrawString(astr, angleFont, (angles[s] < 5) ? gBrush : rBrush, new Point((cp.X + starPts[s].X)/2, (cp.Y + starPts[s].Y) / 2));
                        }
                    }
                }
            }
        }
    }

    public class ppOverlay
    {

        private Graphics m_g;
        private Bitmap orgImg;

        /// <summary>
        /// Half-width in pixels of the square hit box around the selected circle.
        /// </summary>
        public int selPtnWithinPxl = 5;
        public bool selActive;
        public PointF selPtnWithinDist = new PointF(-1, -1);
        private ppCircle selCircle;
        private ppPoly selPoly;
        private ppStar selStar;
        public Color overlayColor = Color.Red;
        private ppSection sec;

        public ppOverlay (Bitmap img, Graphics g, PointF selPtnWithinDist)
        {
            // A full-size copy with the same pixel format serves as the clean background that draw
            // repaints.
            orgImg = img.Clone(new Rectangle(0, 0, img.Width, img.Height), img.PixelFormat);
            m_g = g;
            this.selPtnWithinDist = selPtnWithinDist;
        }

        /// <summary>
        /// Repaints the saved image, erasing every selection shape, then redraws only the section.
        /// Circle, polygon and star are not redrawn here.
        /// </summary>
        public void draw()
        {
            m_g.DrawImage(orgImg, 0, 0);
            if (sec != null){
                sec.draw(m_g);
            }
        }

        public void reset()
        {
            // Takes effect on the next draw; nothing is repainted now.
            sec = null;
        }

        /// <summary>
        /// Replaces any earlier section and draws it over the current picture without clearing it
        /// first.
        /// </summary>
        public void section (Point[] secPts)
        {
            sec = new ppSection(secPts);
            sec.draw(m_g);
        }

        /// <summary>
        /// Requires selectStar to have run. Repaints the background and section, then draws the
        /// star around the new cp.
        /// </summary>
        public void moveStar (Point cp, double[] angles, double[] starOuterAngles)
        {
            draw();
            selStar.draw(m_g, cp, angles, starOuterAngles);
            selActive = true;
        }

        public int selectStarArmCount
        {
            get
            {
                return selStar.starPts.Length;
            }
        }

        public void selectStar(Point cp, Point[] starPts, int type=0)
        {
            selStar = new ppStar(starPts, overlayColor);
            selStar.type = type;
            // Null angles draw the star without labels.
            moveStar(cp, null, null);
        }

        public void selectCircle(Point cp)
        {
            // Drawn on top of whatever is already shown, without a repaint.
            selCircle = new ppCircle(cp, overlayColor);
            selCircle.draw(m_g);
            selActive = true;
        }

        public void selectPoly(Point[] polyPts)
        {
            selPoly = new ppPoly(polyPts);
            selPoly.draw(m_g);
            selActive = true;
        }

        /// <summary>
        /// Needs a circle from selectCircle. With cp (100,100) and selPtnWithinPxl 5, x and y from
        /// 95 to 105 inclusive count as inside. Outside, selection ends and the image is optionally
        /// repainted. Inside, selActive is returned unchanged.
        /// </summary>
        public bool selUpdate(int x, int y, bool doDraw=true)
        {
            if (x < selCircle.cp.X - selPtnWithinPxl || x > selCircle.cp.X + selPtnWithinPxl ||
                y < selCircle.cp.Y - selPtnWithinPxl || y > selCircle.cp.Y + selPtnWithinPxl)
            {
                selActive = false;
                if (doDraw)
                {
                    draw();
                }
            }
            return selActive;
        }
    }
}
