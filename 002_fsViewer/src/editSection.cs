/*
 * Edits a 2D mesh from clicks on a plot and from polygons of existing mesh nodes. editMeshSection
 * stores clicked points in graph coordinates and converts them back to pixels with whichever plot
 * provider is passed, for drawing and hit-testing. It then hands the points to the mesh wrapper to
 * add a square section. editMeshPoly keeps boundary polygons as lists of node indices, with slot 0
 * for land and later slots for islands. Its triangulate method runs jigsaw64r.exe on their
 * coordinates, reads tmp.mesh back and appends the new nodes and elements to the current mesh,
 * reusing matching existing nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using fsWrapper;

namespace fsViewer
{
    public class editMeshSection
    {
        private EMVPlotProv m_pp;
        /// <summary>
        /// Points are kept in click order and in graph coordinates, and that order is passed to the
        /// mesh.
        /// </summary>
        private List<PointF> secPts = new List<PointF>();
        

        public editMeshSection(EMVPlotProv pp)
        {
            m_pp = pp;
        }

        public void addPoint(int x, int y)
        {
            // The pixel position is converted with the provider given at construction, not with
            // the one later passed to secPtsPixelCoor.
            secPts.Add(m_pp.pixelCoor2GraphCoor(x, y));
        }

        public void removePoint(int i)
        {
            secPts.RemoveAt(i);
        }

        /// <summary>
        /// Entry i of the result matches secPts[i], so an index found by findPoint on this list can
        /// go straight to removePoint.
        /// </summary>
        public List<Point> secPtsPixelCoor(EMVPlotProv pp)
        {
            List<Point> pts = new List<Point>();
            for (int i=0; i<secPts.Count; i++)
                pts.Add(pp.graphCoor2PixelCoor(secPts[i].X, secPts[i].Y));
            return (pts);
        }

        /// <summary>
        /// Hit-tests a square of half-width r, edges included, and the first match wins. For
        /// example, a point at (10,10) with r=3 matches any x and y from 7 to 13. The result is -1
        /// when nothing matches.
        /// </summary>
        public int findPoint(List<Point> sPPC, int x, int y, int r)
        {
            for (int i=0; i<sPPC.Count; i++)
            {
                if (sPPC[i].X - r <= x && sPPC[i].X + r >= x)
                    if (sPPC[i].Y - r <= y && sPPC[i].Y + r >= y)
                        return (i);
            }
            return (-1);
        }

        /// <summary>
        /// Returns an empty string when the wrapper returns 0 and a fixed error text otherwise. The
        /// stored points are not cleared either way.
        /// </summary>
        public string addSquareSec(ref fsMesh2DWrapper mesh, int nLength, double width, int nWidth)
        {
            double[] nodex = new double[secPts.Count], nodey = new double[secPts.Count];
            for (int i=0; i<secPts.Count; i++)
            {
                nodex[i] = secPts[i].X;
                nodey[i] = secPts[i].Y;
            }
            if (mesh.editAddSquareSection(nodex, nodey, nLength, nWidth, width) != 0)
                return ("Ups :(");
            else return ("");
        }
    }
    public class editMeshPoly
    {
        /// <summary>
        /// Each inner list holds indices into the nodes of the mesh later passed to triangulate.
        /// Index 0 is the land polygon, the rest are islands, and polyNames stays parallel to this
        /// list.
        /// </summary>
        private List<List<int>> nodesLst;
        public List<string> polyNames;

        public editMeshPoly()
        {
            reset();
        }
        public void reset()
        {            
            nodesLst = new List<List<int>>();
            polyNames = new List<string>();
        }
        private string nodeLst2String()
        {
            string ret = "";
            for (int i=0; i<nodesLst.Count; i++)
                ret += "Poly" + i.ToString() + ": " + string.Join(",", nodesLst[i].ToArray()) + "\r\n";
            return (ret);
        }
        /// <summary>
        /// With land set and a polygon present, only slot 0 is replaced and its name is kept. With
        /// land set on an empty list, the polygon becomes slot 0 "Land". An island added to an
        /// empty list first gets an empty "Land" placeholder, so it lands at index 1 as "Island1".
        /// </summary>
        public string setNodes(List<int> nLst, bool land = true)
        {
            if (land && nodesLst.Count > 0)
                nodesLst[0] = new List<int>(nLst);
            else
            {
                if (!land && nodesLst.Count == 0)
                {
                    nodesLst.Add(new List<int>());
                    polyNames.Add("Land");
                }

                nodesLst.Add(new List<int>(nLst));
                if (nodesLst.Count == 1)
                    polyNames.Add("Land");
                else
                    polyNames.Add("Island" + (nodesLst.Count - 1).ToString());
            }
            return ("");
        }
        /// <summary>
        /// Indices at or beyond the count are ignored. Later polygons shift down but keep their old
        /// names.
        /// </summary>
        public void delNodes(int idx)
        {
            if (idx < nodesLst.Count())
            {
                nodesLst.RemoveAt(idx);
                polyNames.RemoveAt(idx);
            }            
        }
        public List<int> getPolyNodes(int idx)
        {
            // Returns a copy, so edits by the caller don't change the stored polygon.
            return (new List<int>(nodesLst[idx]));
        }
        public string triangulate(ref fsMesh2DWrapper mesh,
            string workFldr, string opt = "")
        {
            string ret = "";
            if (nodesLst.Count() > 0)
            {
                jigsawAPI j = new jigsawAPI();
                j.workFldr = workFldr;

                // The executable is looked up next to the application, not in workFldr.
                j.jigsawExe = AppDomain.CurrentDomain.BaseDirectory + "jigsaw64r.exe";
                if (!File.Exists(j.jigsawExe))
                    return ("Could not find jigsaw64r.exe : '" + j.jigsawExe + "'");

                try
                {
                    int polys = nodesLst.Count();
                    // Starts the total number of boundary nodes over all polygons, which bounds
                    // the node-matching loop below.
                    int nodes = nodesLst[0].Count();

                    List<Tuple<double, double>> xyLand = getNodeCoor(nodesLst[0], mesh);
                    List<List<Tuple<double, double>>> xyIslands = null;

                    // polys is at least 1 here, so the island list is always created, and it is
                    // empty when only land exists.
                    if (polys>0)
                    {
                        xyIslands = new List<List<Tuple<double, double>>>();
                        for (int i = 1; i < polys; i++)
                        {
                            xyIslands.Add(getNodeCoor(nodesLst[i], mesh));
                            nodes += nodesLst[i].Count();
                        }
                    }
                    // Options are separated by line breaks, semicolons or tabs, and each one has
                    // to be name=value; empty entries are passed over. An entry without '=' is
                    // reported in the returned text and skipped, but the run still goes ahead.
                    string[] opts = opt.Split(new string[] { "\r\n", ";", "\t" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i=0; i<opts.Length; i++)
                    {
                        string[] nv = opts[i].Split(new char[] { '=' });
                        if (nv.Length < 2)
                            ret += "Invalid option: " + opts[i] + "\r\n";
                        else
                            j.setOption(nv[0], nv[1]);
                    }
                        
                    // workFldr is joined directly to the file name, so it must end with a path
                    // separator. Success needs both a zero return and the output file on disk.
                    if (j.runJigsaw(workFldr + "tmp.mesh", xyLand, xyIslands) == 0 && File.Exists(workFldr + "tmp.mesh"))
                    {                       
                        fsWrapper.fsResultFileWrapper r = new fsResultFileWrapper();
                        r.setFilename(workFldr + "tmp.mesh",1000);
                        if (r.readHeader() >= 0)
                        {
                            fsMesh2DWrapper nMesh = r.mInfo.mesh2d;
                            List<int> nodeMap = new List<int>();
                            double epsilon = 0.000001;
                            // Builds a map from each leading node of the new mesh to the matching
                            // node anywhere in the current mesh, compared by coordinates within
                            // epsilon.
                            // The scan stops at the first new node with no match, so only a
                            // leading run of matching nodes is mapped and every later node counts
                            // as new.
                            for (int i=0; i<nodes; i++)
                            {
                                int k = -1;

                                //test coorinates of node i of current node list 
                                //if existing in new mesh
                                for (int j2 = 0; j2 < mesh.non; j2++)
                                {
                                    if (Math.Abs(mesh.nxCoor[j2] - nMesh.nxCoor[i]) < epsilon &&
                                        Math.Abs(mesh.nyCoor[j2] - nMesh.nyCoor[i]) < epsilon)
                                    {
                                        k = j2;
                                        break;
                                    }
                                }
                                if (k < 0)
                                    break;
                                else
                                    nodeMap.Add(k);
                            }
                            // nn leading nodes of the new mesh already exist, and the remaining al
                            // nodes are new. For example, a new mesh of 10 nodes with 4 matched
                            // copies nodes 4 to 9.
                            int nn = nodeMap.Count;
                            int al = nMesh.non - nn;
                            double[] n1 = new double[al];
                            double[] n2 = new double[al];
                            for (int i = 0; i < al; i++)
                            {
                                n1[i] = nMesh.nxCoor[i + nn];
                                n2[i] = nMesh.nyCoor[i + nn];
                            }
                            // Sums the nodes per element to size the flat connectivity array, and
                            // e1 is filled at the same eni offsets as nMesh.en.
                            int e_n = 0;
                            for (int i=0; i<nMesh.noe; i++)
                                e_n += nMesh.nonpe[i];
                            int[] e1 = new int[e_n];
                            if (e_n > 0)
                            {
                                for (int i = 0; i < nMesh.noe; i++)
                                {
                                    // A matched index goes through nodeMap, and any other index is
                                    // shifted past the existing nodes. With mesh.non=100 and nn=4,
                                    // new node 6 becomes 100+6-4=102.
                                    for (int j2 = 0; j2 < nMesh.nonpe[i]; j2++)
                                        if (nMesh.en[nMesh.eni[i] + j2] < nn)
                                            e1[nMesh.eni[i] + j2] = nodeMap[nMesh.en[nMesh.eni[i] + j2]];
                                        else
                                            e1[nMesh.eni[i] + j2] = mesh.non + nMesh.en[nMesh.eni[i] + j2] - nn;
                                }
                            }
                            // New nodes are appended after the existing mesh.non nodes, which is
                            // why unmatched indices were offset by mesh.non.
                            mesh.editAddNodesElems(n1, n2, e1);
                        }
                        else ret += "Mesh load failed: '" + (workFldr + "tmp.mesh") + "' ";
                    }
                    else ret += "mesh generation failed.\r\n";
                }
                catch (Exception)
                {
                    // Any exception in conversion, reading or remapping ends here, and the message
                    // lists every polygon as lines like "Poly0: 3,4,5".
                    return ("Triangulation fails - Check your nodes: \r\n" + nodeLst2String());
                }
            }
            else
                ret += "No nodes selected.\r\n";

            // The result is empty on full success, but option warnings may appear even when the
            // mesh was updated.
            return (ret);
        }

        public int countPoly()
        {
            return(nodesLst.Count());
        }

        /// <summary>
        /// Looks up each index in the mesh coordinate arrays and keeps the polygon's order.
        /// </summary>
        private List<Tuple<double,double>> getNodeCoor(List<int> nidx, fsMesh2DWrapper mesh)
        {
            int n = nidx.Count();
            List<Tuple<double,double>> xy = new List<Tuple<double, double>>();
            for (int i=0; i<n; i++)
            {
                xy.Add(new Tuple<double, double>(mesh.nxCoor[nidx[i]], mesh.nyCoor[nidx[i]]));
            }
            return (xy);
        }
    }

}
