/*
 * Produces a triangle mesh through the external JIGSAW program. runJigsaw writes a geometry file
 * of boundary and island loops. When element sizes are given, it also writes a grid of sizes found
 * by inverse-distance weighting. It then writes a config file with the jsOpt options and file
 * paths, runs the program, and converts its mesh into a tab-separated point and triangle file.
 * setOption and setElemSizeOptions must be called before runJigsaw to reach the config. setFN
 * builds all file names from workFldr and fileFront.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
using JLib;

namespace fsViewer
{
    public class jigsawAPI
    {
        public string jigsawExe = @"C:\AU\programs\c++\download\jigsaw-geo-matlab-master\jigsaw\bin\WIN-64\jigsaw64r.exe";
        public string fsToolsExe="C:\\AU\\programs\\c++\\FlexSem\\fsTools\\x64\\Release\\fsTools.exe";

        string jigFN_OPT;
        string jigFN_GEOM;
        string jigFN_MSH;
        string jigFN_HFUN;
        /// <summary>
        /// setFN adds a trailing separator if it is missing.
        /// </summary>
        public string workFldr = "C:\\tmp\\";
        public string fileFront = "jigsaw";
        /// <summary>
        /// Options written as KEY=VALUE lines in the config file. setOption overwrites an existing
        /// key.
        /// </summary>
        Dictionary<string, string> jsOpt = new Dictionary<string, string>();

        /// <summary>
        /// Number of HFUN grid columns across the x extent.
        /// </summary>
        public int elemSizeGridRes = 100;
        /// <summary>
        /// Exponent of the inverse-distance weight: 2 gives weight 1/d².
        /// </summary>
        public double interpolPow = 2;
        /// <summary>
        /// Sample points at or beyond this distance are ignored. MaxValue lets every point count.
        /// </summary>
        public double interpolRadius = double.MaxValue;
        /// <summary>
        /// runJigsaw resets this through setFN, so a value set here lasts only until the next run.
        /// </summary>
        public string jigsawMeshFileName { 
            get { return jigFN_MSH; }
            set { jigFN_MSH = value; }
        }

        /// <summary>
        /// Writes a heading line, then each option, then GEOM_FILE and MESH_FILE last.
        /// </summary>
        private string optionStr()
        {
            string s = "jigsaw config file created by FlexSem jigsaw interface\r\n";
            foreach (KeyValuePair<string, string> p in jsOpt)
            {
                s += "  " + p.Key + "=" + p.Value + "\r\n";
            }
            s += "  GEOM_FILE=" + jigFN_GEOM + "\r\n";
            s += "  MESH_FILE=" + jigFN_MSH + "\r\n";
            return s;
        }

        /// <summary>
        /// Writes "x;y;0". The invariant culture keeps the decimal point as '.' in every locale.
        /// </summary>
        private void point2sb(Tuple<double,double> p, ref StringBuilder sb, char sep)
        {
            sb.Append(p.Item1.ToString(CultureInfo.InvariantCulture));
            sb.Append(sep);
            sb.Append(p.Item2.ToString(CultureInfo.InvariantCulture));
            sb.Append(sep);
            sb.Append("0\r\n");
        }

        /// <summary>
        /// Writes one edge as "p0;p1;0" using zero-based point indices.
        /// </summary>
        private void edge2sb(int p0, int p1, ref StringBuilder sb, char sep)
        {
            sb.Append(p0);
            sb.Append(sep);
            sb.Append(p1);
            sb.Append(sep);
            sb.Append("0\r\n");
        }

        private void setFN()
        {
            Directory.CreateDirectory(workFldr);
            if (!workFldr.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                workFldr += Path.DirectorySeparatorChar;
            }
            jigFN_OPT  = workFldr + fileFront + "OPT.jig";
            jigFN_GEOM = workFldr + fileFront + "GEOM.msh";
            jigFN_MSH  = workFldr + fileFront + "MSH.msh";
            jigFN_HFUN = workFldr + fileFront + "HFUN.msh";
        }

        /// <summary>
        /// interpolated the point elementsize grid to the rectangular HFUN grid
        /// </summary>
        private string intpElemSize (double[,] data, double xmin, double xmax, double ymin, double ymax)
        {
            int numberOfPoints = elemSizeGridRes;
            // Row count keeps the HFUN cells roughly square: with elemSizeGridRes 100 and a box
            // 2000 wide by 500 high, 100 columns give 25 rows, and a flat box at least one row.
            // A zero-width box divides by zero here.
            int numberOfRows = Math.Max(1, (int)((ymax - ymin) / (xmax - xmin) * numberOfPoints));
            double xstep = (xmax - xmin) / numberOfPoints;
            double ystep = (ymax - ymin) / numberOfRows;
            
            StringBuilder sbHeader = new StringBuilder("#jigsaw HFUN file created by FlexSem jigsaw interface\r\nMSHID=3;EUCLIDEAN-GRID\r\nNDIMS=2\r\nCOORD=1;"+numberOfPoints+"\r\n");
            StringBuilder sbColumn = new StringBuilder("COORD=2;" + numberOfRows + "\r\n");
            StringBuilder sbValue = new StringBuilder("VALUE="+ (numberOfPoints*numberOfRows) +";1\r\n");
            for (int j=0; j<numberOfPoints; j++)
            {
                double x = xmin + j * xstep;
                sbHeader.Append(x.ToString(CultureInfo.InvariantCulture));
                sbHeader.Append("\r\n");
                for (int i=0; i<numberOfRows; i++)
                {
                    double y = ymin + i * ystep;
                    double est = 0;
                    double wa;
                    double wsum = 0;
                    // The y coordinates are listed once, with the first column.
                    if (j == 0)
                    {
                        sbColumn.Append(y.ToString(CultureInfo.InvariantCulture));
                        sbColumn.Append("\r\n");
                    }
                    for (int p=0;p<data.GetLength(0);p++)
                    {
                        double d = Math.Sqrt(Math.Pow(data[p, 0] - x, 2) + Math.Pow(data[p, 1] - y, 2));
                        if (d == 0)
                        {
                            // An exact hit takes that sample's value, and wsum 1 leaves it
                            // unchanged after the division.
                            est = data[p, 2];
                            wsum = 1;
                            break;
                        }
                        else if (d >= interpolRadius)
                        {
                            continue;
                        }
                        else
	                    {
                            // For example, d 2 and power 2 give weight 0.25.
                            wa = 1 / Math.Pow(d, interpolPow);
                            wsum += wa;
                            est += data[p, 2] * wa;
	                    }
                    }
                    if (wsum != 0)
                    {
                        est = est / wsum;
                    }
                    else
                    {
                        // No sample in range writes MaxValue.
                        est = double.MaxValue;
                    }
                    sbValue.Append(est.ToString(CultureInfo.InvariantCulture));
                    sbValue.Append("\r\n");
                }
            }
            return sbHeader.ToString() + sbColumn.ToString() + sbValue.ToString();
        }

        /// <summary>
        /// Reads a JIGSAW mesh file. Lines containing '=' are section headers, split on ';' and
        /// '='. POINT and TRIA3 are followed by n data lines, EDGE2 lines are skipped, and other
        /// headers such as MSHID are ignored. '#' lines are comments, and any other line throws
        /// with its index. The output starts with "points;triangles", followed by the points and
        /// then the triangles, with ';' turned into tabs.
        /// </summary>
        public void jigMsh2fsMesh (string inFN, string outFN)
        {
            StringBuilder sb = new StringBuilder("");
            string header = "";
            char[] delim = { ';', '=' };
            char sep = ';';
            string[] arr;

            string[] lines = File.ReadAllLines(inFN);
            int count = 0;
            while (count < lines.Length)
            {
                if (lines[count].IndexOf("=") >= 0)
                {
                    arr = lines[count].Split(delim);
                    count++;
                    if (arr[0] == "POINT")
                    {
                        int n = Convert.ToInt32(arr[1]);
                        header = n.ToString() + sep;
                        for (int i = 0; i < n; i++)
                        {
                            // Drops the last field, so "1.5;2.0;0" becomes "1.5;2.0".
                            sb.Append(lines[count].Substring(0, lines[count].LastIndexOf(sep)));
                            sb.Append("\r\n");
                            count++;
                        }
                    }
                    else if (arr[0] == "EDGE2")
                    {
                        int n = Convert.ToInt32(arr[1]);
                        for (int i = 0; i < n; i++)
                        {
                            count++;
                        }
                    }
                    else if (arr[0] == "TRIA3")
                    {
                        int n = Convert.ToInt32(arr[1]);
                        // Completes the header, so 120 points and 200 triangles give "120;200".
                        header += n.ToString();
                        for (int i = 0; i < n; i++)
                        {
                            sb.Append(lines[count].Substring(0, lines[count].LastIndexOf(sep)));
                            sb.Append("\r\n");
                            count++;
                        }
                    }
                }
                else if (lines[count][0] == '#')
                {
                    count++;
                }
                else throw new Exception("Error in line " + count);
            }
            string s = header + "\r\n" + sb.ToString();
            File.WriteAllText(outFN, s.Replace(sep,'\t'));
        }

        /// <summary>
        /// The strings are written to the config exactly as given.
        /// </summary>
        public void setElemSizeOptions(string elemMinSize="0", string elemMaxSize="Inf")
        {
            setOption("HFUN_HMAX", elemMaxSize);
            setOption("HFUN_HMIN", elemMinSize);
            setOption("HFUN_SCAL", "absolute");
        }

        public void setOption(string key, string value)
        {
            if (jsOpt.ContainsKey(key))
            {
                jsOpt[key] = value;
            }
            else
            {
                jsOpt.Add(key, value);
            }
        }

        /// <summary>
        /// Returns the program's result, or -1 when it is nonzero, the mesh file is missing, or
        /// outFN is empty. The conversion runs only in the success case.
        /// </summary>
        public int runJigsaw(string outFN, List<Tuple<double, double>> bndCoor, List<List<Tuple<double, double>>> islandCoor, double[,] elemSizeFun = null)
        {
            // Must run first: it creates workFldr, adds the trailing separator and sets all file
            // names used below.
            setFN();
            char sep = ';';
            StringBuilder sbPoints = new StringBuilder();
            StringBuilder sbEdge2 = new StringBuilder();
            // Starts as the boundary count and becomes a running offset, so each island's edges
            // index its own points. With 4 boundary points (0-3), an island of 3 gets points 4-6
            // and edges 4-5, 5-6 and 6-4.
            int pcount = bndCoor.Count;

            // The bounding box, and with it the HFUN grid, comes from the boundary alone.
            double xmin = 1e30f;
            double xmax = -1e30f;
            double ymin = 1e30f;
            double ymax = -1e30f;
            for (int i = 0; i < pcount; i++)
            {
                if (bndCoor[i].Item1 > xmax)
                {
                    xmax = bndCoor[i].Item1;
                }
                if (bndCoor[i].Item1 < xmin)
                {
                    xmin = bndCoor[i].Item1;
                }
                if (bndCoor[i].Item2 > ymax)
                {
                    ymax = bndCoor[i].Item2;
                }
                if (bndCoor[i].Item2 < ymin)
                {
                    ymin = bndCoor[i].Item2;
                }
                point2sb(bndCoor[i], ref sbPoints, sep);
                // The last boundary edge returns to point 0, closing the loop.
                edge2sb(i, (i == (pcount - 1)) ? 0 : i + 1, ref sbEdge2, sep);
            }

            if (islandCoor != null)     //add islands
            {
                for (int isl = 0; isl < islandCoor.Count; isl++)
                {
                    int icnt = islandCoor[isl].Count;
                    for (int p = 0; p < icnt; p++)
                    {
                        point2sb(islandCoor[isl][p], ref sbPoints, sep);
                        edge2sb(pcount + p, (p == (icnt - 1)) ? pcount : pcount + p + 1, ref sbEdge2, sep);
                    }
                    pcount += icnt;
                }
            }

            // POINT and EDGE2 counts match because each closed loop of k points has k edges.
            string geomStr = "#jigsaw mesh file created by FlexSem jigsaw interface\r\nMSHID=3;EUCLIDEAN-MESH\r\nNDIMS=2\r\nPOINT="+pcount.ToString()+"\r\n"+sbPoints.ToString()+"EDGE2="+pcount.ToString()+"\r\n"+sbEdge2.ToString();
            File.WriteAllText(jigFN_GEOM, geomStr);
            string hfunStr = "";

            if (elemSizeFun != null)
            {
                hfunStr = intpElemSize(elemSizeFun, xmin, xmax, ymin, ymax);
                File.WriteAllText(jigFN_HFUN, hfunStr);

                setOption("HFUN_FILE", jigFN_HFUN);
                // Default size options are used only when the caller has not already set a scale.
                if (!jsOpt.ContainsKey("HFUN_SCAL"))
                {
                    setElemSizeOptions();
                }
            }

            string jigFN_OPTStr = optionStr();
            File.WriteAllText(jigFN_OPT, jigFN_OPTStr);

            // Runs the program with the config file path, using workFldr as the working folder.
            int res = JTools.runShell(jigsawExe, jigFN_OPT, false, -1, workFldr);
            if (res == 0 && File.Exists(jigFN_MSH) && outFN != "")
            {
                jigMsh2fsMesh(jigFN_MSH, outFN);
            }
            else
            {
                res = -1;      //-1 if error
            }

            return res;
        }
    }
}
