/*
 * Holds one chart axis: its limits, its tick values, and the fonts, colours and formats used to
 * draw and label the ticks. The limits start as NaN, and needsLim reports when they are unset or
 * inverted. pretty fills tickMarks from min and max, using JTools.looseLabel for numbers or
 * calendar stepping for dates. tickMark turns one tick into label text, and maxLabelWidth and
 * maxLabelHeight measure those labels so that plotBox can size its margins. Dates are stored as
 * doubles, counted in thousands of seconds after baseDT, so every conversion depends on baseDT at
 * the moment it is made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace JLib.JChart
{
    public class plotAxis
    {
        /// <summary>
        /// The range is NaN while either limit is unset, and it is negative when min exceeds max.
        /// </summary>
        public double range { get { return max - min; } }
        public bool needsLim { get { return double.IsNaN(min) || double.IsNaN(max) || min > max; } }
        public double min = double.NaN;
        public double max = double.NaN;
        public int desiredNoTicks = 10;
        public double[] tickMarks = new double[0];
        public DateTime[] tickMarksDT = new DateTime[0];
        public Font tickmarkFont = new Font("Arial", 8);
        /// <summary>
        /// The offset is negative, so plotBox places labels 7 px beyond the axis line. The margin
        /// sizing subtracts it and so adds those 7 px.
        /// </summary>
        public int tickmarkLabelOffset = -7;
        public int tickmarkLength = 5;
        public int tickmarkOffset;
        public Color tickmarkColor = Color.Black;
        public string datetimeFormat = "yyyy-MM-dd\nHH:mm:ss";
        public string tickMarkFormat = "";
        public DateTime baseDT = new DateTime(2000, 1, 1, 0, 0, 1);
        public bool isDatetime;
        public bool drawTicks = true;
        public bool drawLabels = true;
        /// <summary>
        /// Orientation 0 draws the axis horizontally in plotBox.Draw, and any other value draws it
        /// vertically.
        /// </summary>
        private int m_orient = 1;
        public int labelOrientation = 0;
        /// <summary>
        /// The decimal count is written by JTools.looseLabel through ref in pretty, and it sets the
        /// mantissa digits for scientific labels.
        /// </summary>
        private int m_tickDec = 0;

        public plotAxis()
        {

        }

        public plotAxis(int orientation)
        {
            m_orient = orientation;
        }

        public bool Draw { get { return drawTicks || drawLabels; } set { drawTicks = value; drawLabels = value; } }

        public int Orientation { get { return m_orient; } set { m_orient = value; } }

        public void reset()
        {
            min = double.NaN;
            max = double.NaN;
        }
        public double dt2double(DateTime dt)
        {
            // For example, a time one hour after baseDT gives 3600 / 1000 = 3.6.
            return (dt - baseDT).TotalSeconds / 1000;
        }

        public DateTime double2dt(double fdt)
        {
            return baseDT.AddSeconds(fdt * 1000);
        }

        public void setMin(double m)
        {
            min = m;
        }

        public void setMax(double m)
        {
            max = m;
        }

        public void setMin(DateTime dt)
        {
            // This moves baseDT to dt, so min becomes 0. A max already set from a DateTime keeps
            // its old basis, so call setMax after setMin.
            baseDT = dt;
            this.min = dt2double(dt);
        }

        public void setMax(DateTime dt)
        {
            max = dt2double(dt);
        }

        public string tickMark(int t)
        {
            string txt = "";

            if (t>=0 && t<tickMarks.Length)
            {
                if (isDatetime)
                {
                    // Uses the DateTime ticks stored by pretty when there are enough of them.
                    // Otherwise it converts the numeric tick back through baseDT.
                    txt = tickMarksDT.Length > t ? tickMarksDT[t].ToString(datetimeFormat) : double2dt(tickMarks[t]).ToString(datetimeFormat);
                }
                else
                {
                    double maxVal = tickMarks.Max();
                    double minVal = tickMarks.Min();

                    if (tickMarkFormat == "")
                    {
                        // Scientific notation is used when any tick is beyond ±10000, or when all
                        // ticks lie within ±0.001. With m_tickDec 2, the format is "0.00E0".
                        if (maxVal > 10000 || minVal < -10000 || (maxVal < 0.001 && minVal > -0.001))
                        {
                            txt = tickMarks[t].ToString("0." + new String('0', m_tickDec) + "E0");
                        }
                        else
                        {
                            double grange = Math.Log10(maxVal - minVal);

                            // The decimal places come from the tick spread. A spread of 50 gives
                            // log 1.7 and 0 places. A spread of 0.5 gives log -0.3, truncated to
                            // 0, and 1 place. A spread of 0.05 gives log -1.3, truncated to -1,
                            // and 2 places.
                            int dps = grange > 1 ? 0 : 1 - (int)(grange);

                            txt = tickMarks[t].ToString("F" + dps.ToString());
                        }
                    }
                    else
                    {
                        txt = tickMarks[t].ToString(tickMarkFormat);
                    }
                }
            }

            return txt;
        }

        public int maxLabelWidth(Graphics g)
        {
            int max = 0;

            for (int i=0; i<tickMarks.Length; i++)
            {
                SizeF stringsize = g.MeasureString(tickMark(i), tickmarkFont);

                if (max<stringsize.Width)
                {
                    // The width is truncated to whole pixels as it is recorded.
                    max = (int)stringsize.Width;
                }
            }

            return max;
        }

        public int maxLabelHeight(Graphics g)
        {
            if (labelOrientation != 0) { return maxLabelWidth(g); }

            // Only the first label is measured, since all labels share one font. Vertical labels,
            // where labelOrientation is non-zero, use the widest label width instead.
            SizeF stringsize = g.MeasureString(tickMark(0), tickmarkFont);

            return (int)stringsize.Height;
        }

        public void setLooseLim(double minVal, double maxVal)
        {
            // Equal limits are widened by one unit on each side, so 5..5 becomes 4..6 and range is
            // never zero.
            if (minVal == maxVal)
            {
                minVal--;
                maxVal++;
            }
            min = minVal;
            max = maxVal;
            // Ticks are chosen over the exact data span first. Then the limits are pushed out 4%
            // on each side, so 0..100 becomes -4..104 with every tick inside.
            pretty();
            double dx = (maxVal - minVal) * 0.04f;
            min = minVal - dx;
            max = maxVal + dx;
        }

        public void pretty()
        {
            List<double> tickVals = new List<double>();

            if (isDatetime)
            {
                // A time unit becomes the step once the span exceeds four of that unit.
                double multiplier = 4;

                int maxTickCount = 12;

                double desiredPeriodSeconds = 1;

                bool isMonthRange = false;
                bool isYearRange = false;

                TimeSpan difference = double2dt(max) - double2dt(min);

                double totalSeconds = difference.TotalSeconds;

                // The step grows cumulatively: spans over 4 minutes step by 60 s, over 4 hours by
                // 3600 s, over 4 days by 86400 s, and over 4 weeks by 604800 s.
                if (totalSeconds > 60 * multiplier)
                {
                    desiredPeriodSeconds *= 60;
                }

                if (totalSeconds > 3600 * multiplier)
                {
                    desiredPeriodSeconds *= 60;
                }

                if (totalSeconds > 86400 * multiplier)
                {
                    desiredPeriodSeconds *= 24;
                }

                if (totalSeconds > 604800 * multiplier)
                {
                    desiredPeriodSeconds *= 7;
                }

                // Spans over four 30-day months step by calendar month, and spans over four
                // 365-day years step by year.
                if (totalSeconds > (30 * 24 * 60 * 60) * multiplier)
                {
                    isMonthRange = true;
                }

                if (totalSeconds > (365 * 24 * 60 * 60) * multiplier)
                {
                    isMonthRange = false;
                    isYearRange = true;
                }

                DateTime maxDateTime = double2dt(max);
                DateTime minDateTime = double2dt(min);

                DateTime firstTick;

                if (isYearRange)
                {
                    // Both the year range and the month range start counting from the first day of
                    // min's month.
                    firstTick = new DateTime(minDateTime.Year, minDateTime.Month, 1);
                }
                else if (isMonthRange)
                {
                    firstTick = new DateTime(minDateTime.Year, minDateTime.Month, 1);
                }
                else
                {
                    // Sub-month ticks are aligned to multiples of the step counted from
                    // DateTime.MinValue, so hourly ticks land on whole hours.
                    firstTick = DateTime.MinValue;
                    difference = minDateTime - DateTime.MinValue;
                }

                DateTime tick;

                if (isYearRange)
                {
                    tick = firstTick.AddYears(1);
                }
                else if (isMonthRange)
                {
                    tick = firstTick.AddMonths(1);
                }
                else
                {
                    // Ceiling rounds up to the first step multiple at or after min. With a 60 s
                    // step and min at 10:00:30, the first tick is 10:01:00.
                    tick = firstTick.AddSeconds(Math.Ceiling(difference.TotalSeconds / desiredPeriodSeconds) * desiredPeriodSeconds);
                }

                List<DateTime> ticksDT = new List<DateTime>();
                
                // The do-while always records at least one tick, even if that tick is already past
                // max.
                do
                {
                    tickVals.Add(dt2double(tick));
                    ticksDT.Add(tick);

                    if (isYearRange)
                    {
                        tick = tick.AddYears(1);
                    }
                    else if (isMonthRange)
                    {
                        tick = tick.AddMonths(1);
                    }
                    else
                    {
                        tick = tick.AddSeconds(desiredPeriodSeconds);
                    }
                } while (tick < maxDateTime);

                // Thins the ticks by removing every other one from the end while keeping index 0.
                // For example, 20 ticks lose indices 19, 17, ..., 1 and 10 remain.
                while (ticksDT.Count>maxTickCount)
                {
                    for (int i=ticksDT.Count-1; i>0; i-=2)
                    {
                        tickVals.RemoveAt(i);
                        ticksDT.RemoveAt(i);
                    }
                }

                tickMarksDT = ticksDT.ToArray();
            }
            else
            {
                // looseLabel may return values beyond the limits, so only those within [min, max]
                // are kept.
                double[] chop = JTools.looseLabel(min, max, desiredNoTicks, ref m_tickDec);

                for (int t = 0; t < chop.Length; t++)
                {
                    if (chop[t] >= min && chop[t] <= max)
                    {
                        tickVals.Add(chop[t]);
                    }
                }
            }

            tickMarks = tickVals.ToArray();
        }
    }
}
