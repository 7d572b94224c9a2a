/*
 * Interactive mesh editing on top of a PictureBox plot. Mouse and key events are routed through an
 * integer mode, which decides whether a click selects nodes and elements, adds nodes, drags a node
 * or Voronoi point, or edits a section line. All mesh changes go through the fsMesh2DWrapper. The
 * caller forwards mouseMove, mouseDown, mouseUp and keyDown: mouseMove does hit-testing and fills
 * curNode, curElem or curVoronoi, and the down and up handlers act on those indices, so a click
 * only does something after a move has highlighted an item. draw repaints the selection onto the
 * picture, refreshes the cache of visible nodes and elements, and builds a fresh overlay for hover
 * feedback. After edits that change numbering, nodevf is re-read from the mesh, since the drag
 * code indexes it by node number.
 */
using JLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace fsViewer
{
    public class editMesh    
    {
        /// <summary>
        /// Current interaction mode; set it through the mode property so that selection and cursor
        /// are reset with it.
        /// </summary>
        int m_mode = 0;
        /// <summary>
        /// -1 when idle; 0 while a node or Voronoi point is being dragged in mode 3 or 7, from
        /// mouseDown until mouseUp.
        /// </summary>
        int m_submode = -1;
        
        public editMeshSection   ems;
        public editMeshPoly      emp  = new editMeshPoly();
        
        /// <summary>
        /// Indices of the item under the pointer as found by mouseMove, -1 for none; in mode 6
        /// curNode holds a section point index instead of a mesh node.
        /// </summary>
        int curNode    = -1;
        int curElem    = -1;
        int curVoronoi = -1;
        /// <summary>
        /// Selection lists keep click order, which matters: setPoly, the P key polygon, the E key
        /// element and the B key range all read the nodes in that order.
        /// </summary>
        List<int> selNodes, selElems;
        /// <summary>
        /// tmpNodes holds nodes added by clicks in mode 1, drawn as filled dots until the selection
        /// is reset.
        /// </summary>
        List<int> tmpNodes, tmpElems;
        /// <summary>
        /// Radius in pixels of the circles drawn around selected nodes.
        /// </summary>
        int circR      = 6;
        
        public Pen circPen = new Pen(Color.Red, 3.0f);
        public SolidBrush polyBrush = new SolidBrush(Color.FromArgb(100, Color.Yellow));

        EMVPlotProv m_pp;
        PictureBox m_pb;
        ppOverlay overlay;

        fsWrapper.fsMesh2DWrapper m_m;

        /// <summary>
        /// While isSaved is false, save asks for confirmation before overwriting.
        /// </summary>
        bool isSaved = false;
        bool hasChanges = false;
        String bathyFile = "";
        /// <summary>
        /// One value per element, kept aligned with element numbering: deleting an element removes
        /// its entry, and a new element from the E key appends one.
        /// </summary>
        List<double> lstBathy;
        
        Brush pntBrush = new SolidBrush(Color.Black);

        /// <summary>
        /// Nodes and elements inside the visible extent, cached by draw and scanned by mouseMove
        /// for hit-testing; pPlotLL and pPlotUR record the extent they were built for, and zeroing
        /// them forces a rebuild.
        /// </summary>
        List<int> plotElems;
        List<int> plotNodes;
        PointF pPlotLL = new PointF(0f,0f);
        PointF pPlotUR = new PointF(0f,0f);

        /// <summary>
        /// For each node, the Voronoi face indices around it; face f refers to the pairs vfn[2f],
        /// vfn[2f+1] (end nodes) and vfe[2f], vfe[2f+1] (elements on both sides). The drag code
        /// treats consecutive entries as neighbouring faces in a cycle.
        /// </summary>
        int[][] nodevf;
        
        public int mode
        {
            get
            {
                return m_mode; 
            }
            set
            {
                m_mode = value;
                // Every mode change clears the selection and hover state, so indices from the old
                // mode are not acted on in the new one.
                resetSel();
                if (m_mode == 1)
                    m_pb.Cursor = Cursors.Cross;
                else if (m_mode == 2)
                    m_pb.Cursor = Cursors.Hand;
                else
                    m_pb.Cursor = Cursors.Default;

                // Mode 6 gets an empty section, replacing the one resetSel just created.
                if (m_mode == 6)
                    ems = new editMeshSection(m_pp);
            }
        }
        public int submode { get { return m_submode; }}
        
        public editMesh(EMVPlotProv pp, PictureBox pb, fsWrapper.fsMesh2DWrapper mesh)
        {
            // References must be set first, because nodevf, resetSel (which builds an
            // editMeshSection from m_pp) and draw all use them; resetSel must also run before
            // draw, which iterates the selection lists.
            setRefs(pp, pb, mesh);
            nodevf = m_m.nodevf();
            resetSel();
            draw();
        }
        
        public void setRefs(EMVPlotProv pp, PictureBox pb, fsWrapper.fsMesh2DWrapper mesh)
        {
            m_pp = pp;
            m_m = mesh;
            m_pb = pb;
            
        }
        
        /// <summary>
        /// Delegates to the mesh; mouseUp and delSelectedNodesAndElems call the mesh's initMesh
        /// directly after coordinate or topology edits.
        /// </summary>
        public void initMesh()
        {
            m_m.initMesh();
        }

        public void draw()
        {
            // Works on a copy of the current picture, so marks are painted over whatever it
            // already shows, and the copy then replaces the image.
            Bitmap bmpOverlay = new Bitmap(m_pb.Image);
            Graphics g = Graphics.FromImage(bmpOverlay);
            foreach (int n in selNodes)
            {
                Point p = m_pp.graphCoor2PixelCoor(m_m.nxCoor[n], m_m.nyCoor[n]);
                g.DrawEllipse(circPen, p.X - circR, p.Y - circR, circR * 2, circR * 2);
            }
            
            foreach (int e in selElems)
            {
                Point[] pts = elemPoly(e);
                // Selected elements are filled with the translucent yellow brush (alpha 100) and
                // outlined with the red pen.
                g.FillPolygon(polyBrush, pts);
                g.DrawPolygon(circPen, pts);
            }
            
            if (ems != null)
            {
                ppSection p = new ppSection(ems.secPtsPixelCoor(m_pp).ToArray());
                p.draw(g);
            }

            foreach (int n in tmpNodes)
            {
                Point p = m_pp.graphCoor2PixelCoor(m_m.nxCoor[n], m_m.nyCoor[n]);
                // Temporary nodes are filled circles of diameter pointSize[0] centred on the
                // node's pixel.
                Rectangle rect = new Rectangle(p.X - m_pp.JC.pointSize[0] / 2, p.Y - m_pp.JC.pointSize[0] / 2, m_pp.JC.pointSize[0], m_pp.JC.pointSize[0]);
                g.FillEllipse(pntBrush, rect);
            }

            // Rebuild only when the visible extent has changed; the cache keeps mouseMove from
            // scanning the whole mesh on every move.
            if (pPlotLL != m_pp.plotLL || pPlotUR != m_pp.plotUR)
            {
                plotNodes = new List<int>();
                for (int i = 0; i < m_m.non; i++)
                {
                    if (m_m.nxCoor[i] >= m_pp.plotLL.X && m_m.nxCoor[i] <= m_pp.plotUR.X && m_m.nyCoor[i] >= m_pp.plotLL.Y && m_m.nyCoor[i] <= m_pp.plotUR.Y)
                        plotNodes.Add(i);
                }

                plotElems = new List<int>();
                for (int i = 0; i < m_m.noe; i++)
                {
                    // Elements are included by their centre point (exCoor, eyCoor), so an element
                    // partly in view whose centre lies outside cannot be hovered.
                    if (m_m.exCoor[i] >= m_pp.plotLL.X && m_m.exCoor[i] <= m_pp.plotUR.X && m_m.eyCoor[i] >= m_pp.plotLL.Y && m_m.eyCoor[i] <= m_pp.plotUR.Y)
                        plotElems.Add(i);
                }
                
                pPlotLL = m_pp.plotLL;
                pPlotUR = m_pp.plotUR;
            }

            g.Dispose();
            m_pb.Image = bmpOverlay;


            // The graph-space size of 5 pixels, with Y taken as p0 minus p1, is passed to the new
            // overlay; the overlay is rebuilt on every draw from the image just painted.
            PointF p0 = m_pp.pixelCoor2GraphCoor(0, 0);
            PointF p1 = m_pp.pixelCoor2GraphCoor(5, 5);
            PointF delta = new PointF(p1.X - p0.X, p0.Y - p1.Y);
            overlay = new ppOverlay((Bitmap)m_pb.Image, m_pb.CreateGraphics(), delta);
        }

        public void emptyMesh()
        {
            // Deletes every element, then every node whose type nt is 0, so only nodes of nonzero
            // type remain; nodevf is re-read because numbering changes.
            int[] elems = new int[m_m.noe];
            for (int i = 0; i < m_m.noe; i++)
                elems[i] = i;

            List<int> lstnodes = new List<int>();
            for (int i = 0; i < m_m.non; i++)
                if (m_m.nt[i] == 0)
                    lstnodes.Add(i);

            m_m.editDelNodesElems(elems, lstnodes.ToArray());
            nodevf = m_m.nodevf();
        }

        public void resetSel()
        {
            // Clears temporary and selected items, hover indices and the section, and zeroes the
            // cached extent so the next draw rebuilds plotNodes and plotElems; overlay is still
            // null on the first call from the constructor.
            resetTmp();
            selNodes = new List<int>();
            selElems = new List<int>();
            curNode = curElem = curVoronoi = -1;
            ems = new editMeshSection(m_pp);

            pPlotLL = new PointF(0f, 0f);
            pPlotUR = new PointF(0f, 0f);
            if (overlay != null)
                overlay.reset();
        }

        public void resetTmp()
        {
            tmpNodes = new List<int>();
            tmpElems = new List<int>();
        }

        public bool save()
        {
            // Answering No returns false without writing. The mesh text goes to the plot's file
            // and, when lstBathy exists, its values go to bathyFile one per line with CRLF
            // separators; hasChanges is cleared only after writing.
            string msg = "Overwrite '" + m_pp.rf.filename + "'";
            if (bathyFile != "")
                msg += " and '" + bathyFile + "'";
            
            if (!isSaved && MessageBox.Show(msg + "?", "Alert", MessageBoxButtons.YesNo) == DialogResult.No)
                return false;
            
            File.WriteAllText(m_pp.rf.filename, m_m.toString());
            if (lstBathy != null)
                File.WriteAllText(bathyFile, String.Join("\r\n", lstBathy)); 
            
            hasChanges = false;
            return true;
        }

        public void exit()
        {
            // Saves only when there are unsaved changes; the user can still decline, and save's
            // result is not used.
            if (hasChanges)
                save();
        }


        public string DrawNodesTowardNode(double f, double r, double p)
        {
            // Needs exactly one selected node; the values are forwarded as (node, r, p, f).
            // Returns "" on success or a message, the same convention as renumberNodes and
            // triangulate.
            if (selNodes.Count() == 1)
            {
                m_m.optimDrawNodesTowardNode(selNodes[0], r, p, f, true);
                return "";
            }
            else
            {
                return "Select one node only";
            }
        }

        public string renumberNodes()
        {
            // Passes the selected nodes in click order; afterwards node numbers differ, so nodevf
            // is re-read and the selection, which still holds old numbers, is cleared.
            if (selNodes.Count() > 1)
            {
                m_m.editRenumberNodes(selNodes.ToArray());
                nodevf = m_m.nodevf();
                resetSel();
                return "";
            }
            else
            {
                return " Select more than 1 node to renumber";
            }
        }

        public void setPoly(bool land = true)
        {
            // Needs at least three selected nodes; the polygon is handed over in click order with
            // the land flag, and a non-empty string from setNodes is shown as an error.
            if (selNodes.Count < 3)
            {
                MessageBox.Show("Select more than 2 nodes before defining polygon.", "Invalid polygon definition", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            String error = emp.setNodes(selNodes, land);
            if (error != "")
            {
                MessageBox.Show(error, "Invalid polygon definition", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        public void selectPoly(int idx)
        {
            // Replaces the node selection with the stored polygon's nodes; selElems is left as is.
            selNodes = emp.getPolyNodes(idx);
        }

        public string triangulate(string opt)
        {
            // The mesh is passed by ref so the polygon code may replace it; nodevf is refreshed
            // only when the result is "".
            string res = emp.triangulate(ref m_m, m_pp.workFldr, opt);
            if (res == "")
                nodevf = m_m.nodevf();
            return res;
        }

        public string addSquareSec(int nLength, int nWidth, double width)
        {
            // Arguments are passed in the order (mesh, nLength, width, nWidth).
            return ems.addSquareSec(ref m_m, nLength, width, nWidth);
        }        

        private int idxOf(int[] arr, int find, int length, int first = 0)
        {
            // Linear search of the window arr[first] .. arr[first+length-1]; returns the absolute
            // array index of find, or -1. Used with en, eni and nonpe to locate a node inside one
            // element's node list.
            for (int i = first; i < first + length; i++)
                if (arr[i] == find)
                    return i;
            return -1;
        }

        private int circNum(int[] arr, int n, int length, int first = 0, bool prev = false)
        {
            // Given an absolute index n inside the window starting at first, returns the value
            // (not the index) of the next entry, or of the previous one when prev is true,
            // wrapping around the window. Example: window {4,7,9} at first 0, length 3: n=2 gives
            // 4, and n=0 with prev gives 9.
            if (prev)
                return ((n == first) ? arr[first + length - 1] : arr[n - 1]);
            else
                return ((n == first + length - 1) ? arr[first] : arr[n + 1]);
        }

        public void mouseMove(int pxlX, int pxlY, Keys k)
        {
            if (m_mode == 3)
            {
                if (m_submode == 0)
                {
                    // Mode 3 drag: for each face around the dragged node, angleNew gets the signed
                    // angle at the pointer between the far ends of this face and the next, and
                    // angleOld gets two entries per face from the element lying between them.
                    if (curNode < nodevf.Length)
                    {
                        Point m = new Point(pxlX, pxlY);
                        PointF p = m_pp.pixelCoor2GraphCoor(pxlX, pxlY);
                        int nnodevf = nodevf[curNode].Count();
                        double[] angleNew = new double[nnodevf];
                        double[] angleOld = new double[nnodevf * 2];

                        for (int i = 0; i < nnodevf; i++)
                        {
                            int n = nodevf[curNode][i];
                            // n_1 is the next face id in the node's circular list, since circNum
                            // returns the value.
                            int n_1 = circNum(nodevf[curNode], i, nnodevf);

                            // find the other nodeNum at the end of the segment
                            int node1 = (m_m.vfn[n * 2] == curNode ? m_m.vfn[n * 2 + 1] : m_m.vfn[n * 2]);
                            int node2 = (m_m.vfn[n_1 * 2] == curNode ? m_m.vfn[n_1 * 2 + 1] : m_m.vfn[n_1 * 2]);

                            // Vector.AngleBetween returns a signed angle in degrees from the first
                            // vector to the second.
                            angleNew[i] = Vector.AngleBetween(new Vector(m_m.nxCoor[node1] - p.X, m_m.nyCoor[node1] - p.Y), new Vector(m_m.nxCoor[node2] - p.X, m_m.nyCoor[node2] - p.Y));

                            int elem = -1;
                            // The element between faces n and n_1 is the one listed on both; vfe
                            // entries below zero mean no element on that side, and if none is
                            // shared both angleOld entries become -1.
                            if (m_m.vfe[n * 2] >= 0 && (m_m.vfe[n * 2] == m_m.vfe[n_1 * 2] || m_m.vfe[n * 2] == m_m.vfe[n_1 * 2 + 1]))
                            {
                                elem = m_m.vfe[n * 2];
                            }
                            else if (m_m.vfe[n * 2 + 1] >= 0)
                            {
                                if (m_m.vfe[n * 2 + 1] == m_m.vfe[n_1 * 2] || m_m.vfe[n * 2 + 1] == m_m.vfe[n_1 * 2 + 1])
                                    elem = m_m.vfe[n * 2 + 1];
                            }

                            if (elem >= 0)
                            {
                                // Within that element, take the node following node1 in element
                                // order (named prevNode) and measure at node1 the negated angle
                                // from the pointer direction to it; -1 marks the case where that
                                // node is the dragged node itself.
                                int elemNode = idxOf(m_m.en, node1, m_m.nonpe[elem], m_m.eni[elem]);
                                int prevNode = circNum(m_m.en, elemNode, m_m.nonpe[elem], m_m.eni[elem]);

                                if (prevNode == curNode)
                                    angleOld[i * 2] = -1.0;
                                else
                                    angleOld[i * 2] = -Vector.AngleBetween(new Vector(p.X - m_m.nxCoor[node1], p.Y - m_m.nyCoor[node1]), new Vector(m_m.nxCoor[prevNode] - m_m.nxCoor[node1], m_m.nyCoor[prevNode] - m_m.nyCoor[node1]));

                                elemNode = idxOf(m_m.en, node2, m_m.nonpe[elem], m_m.eni[elem]);
                                // For node2 the preceding node in element order is used, with the
                                // two vectors in the opposite order.
                                int nextNode = circNum(m_m.en, elemNode, m_m.nonpe[elem], m_m.eni[elem], true);

                                if (nextNode == curNode)
                                    angleOld[i * 2 + 1] = -1.0;
                                else
                                    angleOld[i * 2 + 1] = -Vector.AngleBetween(new Vector(m_m.nxCoor[nextNode] - m_m.nxCoor[node2], m_m.nyCoor[nextNode] - m_m.nyCoor[node2]), new Vector(p.X - m_m.nxCoor[node2], p.Y - m_m.nyCoor[node2]));
                            }
                            else
                            {
                                angleOld[i * 2] = -1.0;
                                angleOld[i * 2 + 1] = -1.0;
                            }
                        }
                        // The star is redrawn at the pointer pixel; returning skips the hover
                        // logic below.
                        overlay.moveStar(m, angleNew, angleOld);
                        return;
                    }
                }
            }
            else if (m_mode == 7)
            {
                if (m_submode == 0)
                {
                    Point m = new Point(pxlX, pxlY);
                    PointF p = m_pp.pixelCoor2GraphCoor(pxlX, pxlY);

                    if (curVoronoi >= 0)
                    {
                        // Voronoi-point drag: for each face of element curVoronoi (read from evf
                        // at the element's eni offset), the element across it gives a segment to
                        // the pointer, and angleNew is 90 minus the absolute angle between that
                        // segment and the face's node-to-node edge. Example: a perpendicular
                        // segment gives 90 − 90 = 0.
                        int nivpfe = m_m.nivfpe[curVoronoi];
                        double[] angleNew = new double[nivpfe];

                        for (int i = 0; i < nivpfe; i++)
                        {
                            int fvIdx = m_m.evf[m_m.eni[curVoronoi] + i];
                            int n = (m_m.vfe[fvIdx * 2] == curVoronoi ? m_m.vfe[fvIdx * 2 + 1] : m_m.vfe[fvIdx * 2]);

                            angleNew[i] = 90.0 - Math.Abs(Vector.AngleBetween(new Vector(m_m.eVoronoiX[n] - p.X, m_m.eVoronoiY[n] - p.Y), new Vector(m_m.nxCoor[m_m.vfn[fvIdx * 2]] - m_m.nxCoor[m_m.vfn[fvIdx * 2 + 1]], m_m.nyCoor[m_m.vfn[fvIdx * 2]] - m_m.nyCoor[m_m.vfn[fvIdx * 2 + 1]])));
                        }
                        overlay.moveStar(m, angleNew, null);
                    }
                    else if (curNode < nodevf.Length)
                    {
                        // Node drag in mode 7: the same measure against the Voronoi edge joining
                        // the two element points of each face; faces whose vft is not 0 get -1.
                        int nnodevf = nodevf[curNode].Count();
                        double[] angleNew = new double[nnodevf];

                        for (int i = 0; i < nnodevf; i++)
                        {
                            int fvIdx = nodevf[curNode][i];
                            // only checks angle of voronoi lines connecting to real face
                            if (m_m.vft[fvIdx] == 0)
                            {
                                int n = (m_m.vfn[fvIdx * 2] == curNode ? m_m.vfn[fvIdx * 2 + 1] : m_m.vfn[fvIdx * 2]);
                                angleNew[i] = 90.0 - Math.Abs(Vector.AngleBetween(new Vector(m_m.nxCoor[n] - p.X, m_m.nyCoor[n] - p.Y), new Vector(m_m.eVoronoiX[m_m.vfe[fvIdx * 2]] - m_m.eVoronoiX[m_m.vfe[fvIdx * 2 + 1]], m_m.eVoronoiY[m_m.vfe[fvIdx * 2]] - m_m.eVoronoiY[m_m.vfe[fvIdx * 2 + 1]])));
                            }
                            else
                            {
                                angleNew[i] = -1.0;
                            }
                        }
                        overlay.moveStar(m, angleNew, null);
                    }
                    // In mode 7 the drag branch always returns here, even when no angles were
                    // computed.
                    return;
                }
            }

            // While the overlay has an item highlighted, selUpdate reports whether the pointer is
            // still on it; when it has left, hover indices are cleared, unless a mode 3 or 7 drag
            // is under way.
            if (m_mode == 0 || m_mode == 2 || m_mode == 3 || m_mode == 4 || m_mode == 5 || m_mode == 7)
            {
                if (overlay.selActive)
                {
                    if(!overlay.selUpdate(pxlX, pxlY, true) && ((m_mode != 3 && m_mode != 7) || m_submode != 0))
                    {
                        curNode = -1;
                        curElem = -1;
                        curVoronoi = -1;
                    }
                } else {
                    // Hit-test in graph units: a node is hit when the pointer lies in the box of
                    // half-size selPtnWithinDist around it. The loop does not stop at a hit, so
                    // when several nodes qualify the last one in plotNodes wins.
                    PointF pMouse = m_pp.pixelCoor2GraphCoor(pxlX, pxlY);
                    for (int i = 0; i < plotNodes.Count; i++)
                    {
                        int n = plotNodes[i];
                        if (m_m.nxCoor[n] - overlay.selPtnWithinDist.X <= pMouse.X &&
                            m_m.nxCoor[n] + overlay.selPtnWithinDist.X >= pMouse.X &&
                            m_m.nyCoor[n] - overlay.selPtnWithinDist.Y <= pMouse.Y &&
                            m_m.nyCoor[n] + overlay.selPtnWithinDist.Y >= pMouse.Y)
                        {
                            Point pR = m_pp.graphCoor2PixelCoor(m_m.nxCoor[n], m_m.nyCoor[n]);
                            overlay.overlayColor = Color.Red;
                            overlay.selectCircle(pR);
                            curNode = n;
                            // In modes 0, 4 and 5, holding Ctrl while moving over nodes adds them
                            // to the selection and redraws at once, painting a selection.
                            if(m_mode == 0 || m_mode == 4 || m_mode == 5)
                            {
                                if (k.HasFlag(Keys.Control))
                                {
                                    addNode(curNode);
                                    draw();
                                }
                            } 
                        }
                    }

                    // Mode 0 also tests element centres after the nodes, so curNode and curElem
                    // can both be set; mouseDown then prefers the node.
                    if (m_mode == 0)
                    {
                        for (int i = 0; i < plotElems.Count; i++)
                        {
                            int n = plotElems[i];
                            if (m_m.exCoor[n] - overlay.selPtnWithinDist.X <= pMouse.X &&
                                m_m.exCoor[n] + overlay.selPtnWithinDist.X >= pMouse.X &&
                                m_m.eyCoor[n] - overlay.selPtnWithinDist.Y <= pMouse.Y &&
                                m_m.eyCoor[n] + overlay.selPtnWithinDist.Y >= pMouse.Y)
                            {
                                Point pR = m_pp.graphCoor2PixelCoor(m_m.exCoor[n], m_m.eyCoor[n]);
                                overlay.selectCircle(pR);
                                overlay.selectPoly(elemPoly(n));
                                curElem = n;
                            }
                        }
                    }
                    else if (m_mode == 7)
                    {
                        // Mode 7 tests each element's Voronoi point, highlighted in gray, which
                        // sets curVoronoi for a drag.
                        for (int i = 0; i < plotElems.Count; i++)
                        {
                            int n = plotElems[i];
                            if (m_m.eVoronoiX[n] - overlay.selPtnWithinDist.X <= pMouse.X &&
                                m_m.eVoronoiX[n] + overlay.selPtnWithinDist.X >= pMouse.X &&
                                m_m.eVoronoiY[n] - overlay.selPtnWithinDist.Y <= pMouse.Y &&
                                m_m.eVoronoiY[n] + overlay.selPtnWithinDist.Y >= pMouse.Y)
                            {
                                Point pR = m_pp.graphCoor2PixelCoor(m_m.eVoronoiX[n], m_m.eVoronoiY[n]);
                                overlay.overlayColor = Color.Gray;
                                curVoronoi = n;
                                overlay.selectCircle(pR);
                            }
                        }
                    }
                }
            }
            else if (m_mode == 6)
            {
                // Section mode hit-tests in pixels against the section points through findPoint
                // with selPtnWithinPxl, and curNode receives the point's index.
                if (overlay.selActive)
                {
                    if (!overlay.selUpdate(pxlX, pxlY, true))
                        curNode = -1;
                }
                else
                {
                    List<Point> pxlCoors = ems.secPtsPixelCoor(m_pp);
                    int idx = ems.findPoint(pxlCoors, pxlX, pxlY, overlay.selPtnWithinPxl);

                    if (idx >=0)
                    {
                        curNode = idx;
                        overlay.selectCircle(pxlCoors[idx]);
                    }
                }
            }
        }
        
        public bool mouseDown(int pxlX, int pxlY, Keys k)
        {
            // Returns true only when a node or element was removed from the selection, and in that
            // case draw is not called here.
            if (m_mode == 0 || m_mode == 2 || m_mode == 4 || m_mode == 5)
            {
                if (overlay.selActive)
                {
                    // Nodes take precedence over elements; clicking an item that is already
                    // selected deselects it.
                    if (curNode >= 0)
                    {
                        if (selNodes.Contains(curNode))
                        {
                            selNodes.Remove(curNode);
                            return true;
                        }
                        else
                        {
                            addNode(curNode);
                        }
                    }
                    else if (curElem >= 0)
                    {
                        if (selElems.Contains(curElem))
                        {
                            selElems.Remove(curElem);
                            return true;
                        }
                        else
                        {
                            selElems.Add(curElem);
                        }
                    }
                    draw();
                }

                return false;
            }
            else if (m_mode == 1)
            {
                // Each click in mode 1 adds a node at the pointer; the new node is taken to be the
                // last one (non - 1) and recorded in tmpNodes so draw marks it.
                PointF p = m_pp.pixelCoor2GraphCoor(pxlX, pxlY);
                m_m.editAddNode(p.X, p.Y);
                tmpNodes.Add(m_m.non - 1);
                draw();
                hasChanges = true;
                return false;
            }

            else if (m_mode == 3 || m_mode == 7)
            {
                if (overlay.selActive)
                {
                    // Pressing on a highlighted item starts a drag by setting submode 0; mouseMove
                    // then shows the star and mouseUp commits the move. The local mode (0 for mode
                    // 3, 1 for mode 7) is passed to the overlay.
                    m_pb.Cursor = Cursors.SizeAll;
                    m_submode = 0;
                    int mode = (m_mode == 3 ? 0 : 1);
                    
                    // A highlighted Voronoi point takes precedence over a node.
                    if (curVoronoi >= 0)
                    {
                        Point p = m_pp.graphCoor2PixelCoor(m_m.eVoronoiX[curVoronoi], m_m.eVoronoiY[curVoronoi]);
                        overlay.selectStar(p, voronoiNeigbours(curVoronoi), mode);
                    }
                    else
                    {
                        Point p = m_pp.graphCoor2PixelCoor(m_m.nxCoor[curNode], m_m.nyCoor[curNode]);
                        overlay.selectStar(p, nodeNeigbours(curNode), mode);
                    }
                }
            }
            else if (m_mode == 6)
            {
                // Clicking a highlighted section point removes it, clicking elsewhere adds a point
                // at that pixel, and the section overlay is redrawn from the updated points.
                if (overlay.selActive)
                {
                    ems.removePoint(curNode);
                    curNode = -1;
                }
                else
                    ems.addPoint(pxlX, pxlY);

                overlay.section(ems.secPtsPixelCoor(m_pp).ToArray());
            }
            return false;
        }

        public bool mouseUp(int pxlX, int pxlY, Keys k)
        {
            // Ends a drag: the pointer position in graph units becomes the new coordinate of the
            // Voronoi point or node, initMesh rebuilds the mesh's derived data, and true is
            // returned; otherwise the result is false.
            if(m_mode == 3 || m_mode == 7)
            {
                if (m_submode == 0)
                {
                    m_submode = -1;
                    PointF p = m_pp.pixelCoor2GraphCoor(pxlX, pxlY);
                    if (curVoronoi >= 0)
                    {
                        m_m.updateVoronoiCoor(curVoronoi, p.X, p.Y);
                        curVoronoi = -1;
                    }
                    else
                    {
                        m_m.updateNodeCoor(curNode, p.X, p.Y);
                        curNode = -1;
                    }
                    m_m.initMesh();

                    m_pb.Cursor = Cursors.Default;
                    hasChanges = true;
                    return true;
                }
            }

            return false;
        }

        public string sel2str()
        {
            // Adds every node of each selected element to selNodes first, so the copy carries the
            // nodes its elements need and the selection itself grows. Format: x values
            // comma-separated, ';', y values, '¶', then each element's nodes as positions in
            // selNodes, elements separated by ';'.
            for (int i = 0; i < selElems.Count(); i++)
            {
                int e = selElems[i];
                for (int j=0; j<m_m.nonpe[e]; j++)
                {
                    int n = m_m.en[m_m.eni[e] + j];
                    if (!selNodes.Contains(n))
                        selNodes.Add(n);
                }
            }

            StringBuilder s = new StringBuilder();
            StringBuilder sY = new StringBuilder();
            for (int i = 0; i < selNodes.Count(); i++)
            {
                if (i > 0)
                {
                    s.Append(',');
                    sY.Append(',');
                }
                s.Append(m_m.nxCoor[selNodes[i]]);
                sY.Append(m_m.nyCoor[selNodes[i]]);
            }
            s.Append(';');
            s.Append(sY);
            s.Append('¶');

            // Example: one selected element on nodes 10, 11, 12 and nothing else selected gives
            // "x10,x11,x12;y10,y11,y12¶0,1,2", local positions rather than mesh numbers.
            for (int i=0; i < selElems.Count(); i++)
            {
                int e = selElems[i];
                if (i > 0)
                    s.Append(';');
                for (int j=0; j<m_m.nonpe[e]; j++)
                {
                    int n = m_m.en[m_m.eni[e] + j];
                    if (j > 0)
                        s.Append(',');
                    s.Append(selNodes.IndexOf(n));
                }
            }
            
            return s.ToString();
        }

        public void addNodesAndElemsFromStr(string naestr)
        {
            string[] naestrs = naestr.Split('¶');
            // Runs only when the text has exactly one '¶'. Nodes are appended to the mesh, and
            // each element's local node positions are shifted by the node count before the paste.
            // Example: with 500 existing nodes, "0,1,2" becomes an element on nodes 500, 501, 502.
            if(naestrs.Length == 2)
            {
                int prevNodes = m_m.non;
                double[] nxCoors = null, nyCoors = null;
                // add nodes
                string[] coors = naestrs[0].Split(';');
                nxCoors = JTools.csv2doubleArr(coors[0]);
                nyCoors = JTools.csv2doubleArr(coors[1]);
                for (int i = 0; i < nxCoors.Length; i++)
                {
                    m_m.editAddNode(nxCoors[i], nyCoors[i]);
                }

                // add elems
                string[] elemsnodes = naestrs[1].Split(';');
                foreach (string str in elemsnodes)
                {
                    int[] nodes = JTools.csv2intArr(str);
                    for (int i = 0; i < nodes.Length; i++)
                    {
                        nodes[i] += prevNodes;
                    }
                    m_m.editAddElem(nodes);
                    // nodevf is re-read after each added element.
                    nodevf = m_m.nodevf();
                }
            }
        }
        public bool keyDown(Keys k, Keys mk)
        {
            // k is the key and mk the modifier state, compared exactly, so Ctrl+Shift does not
            // count as Ctrl. Returns true after Delete, Ctrl+V, E and B, false otherwise.
            if (m_mode == 0)
            {
                if (k == Keys.Delete)
                {
                    delSelectedNodesAndElems();
                    hasChanges = true;
                    return true;
                }
                else if (k == Keys.P)
                {
                    // The selected nodes, in click order, form a polygon; nodes and element
                    // centres inside it are added, and with Ctrl nodes of type 99 or more are left
                    // out.
                    selNodesAndElemsInSelPoly(mk == Keys.Control);
                    draw();
                    return false;
                }
                else if (k == Keys.C && mk == Keys.Control)
                {
                    Clipboard.SetText(sel2str());
                }
                else if (k == Keys.V && mk == Keys.Control)
                {
                    addNodesAndElemsFromStr(Clipboard.GetText());
                    nodevf = m_m.nodevf();
                    hasChanges = true;
                    return true;
                }
            }
            else if(m_mode == 2)
            {
                if(k == Keys.E && selNodes.Count > 2)
                {
                    // A new element is made from the selected nodes in click order; when
                    // bathymetry is loaded, a value for it is interpolated from its neighbours.
                    m_m.editAddElem(selNodes.ToArray());
                    nodevf = m_m.nodevf();
                    if (lstBathy != null)
                        addElem2Bathy(m_m.noe - 1);
                    resetSel();
                    hasChanges = true;
                    return true;
                }
            }


            if(m_mode == 4 || m_mode == 0 || m_mode == 5)
            {
                // Fills in all node numbers strictly between the last two selected ones, walking
                // from the earlier towards the later, then moves the later one to the end so it
                // stays last. Example: a selection ending 5, 9 becomes ..., 5, 6, 7, 8, 9; ending
                // 9, 5 gives 9, 8, 7, 6, 5. Already selected numbers are skipped by addNode.
                if (k == Keys.B && selNodes.Count > 1)
                {
                    int selNodesCount = selNodes.Count();
                    int a = selNodes[selNodesCount - 2];
                    int b = selNodes[selNodesCount - 1];
                    if (a > b)
                    {
                        for (int i = a - 1; i > b; i--)
                            addNode(i);
                        selNodes.Remove(b);
                        selNodes.Add(b);
                    }
                    else 
                    {
                        for (int i = a + 1; i < b; i++)
                            addNode(i);
                        selNodes.Remove(b);
                        selNodes.Add(b);
                    }
                    draw();
                    return true;
                }
            }
            return false;
        }

        private void addNode(int n)
        {
            // Adds n only if it is a valid node number and not already selected, keeping selNodes
            // free of duplicates.
            if (n >= 0 && n < m_m.non && !selNodes.Contains(n))
                selNodes.Add(n);
        }

        private void selNodesAndElemsInSelPoly(bool exclLandNodes = false)
        {
            // NodesType is only read when exclLandNodes is true, so the short-circuit never
            // touches the null array otherwise. Elements are tested by centre point and are not
            // added twice.
            int selNodesCount = selNodes.Count();
            double[] selNodesX = new double[selNodesCount];
            double[] selNodesY = new double[selNodesCount];
            int[] NodesType = null;

            if (exclLandNodes)
                NodesType = m_m.nt;
            for (int i = 0; i < selNodesCount; i++)
            {
                selNodesX[i] = m_m.nxCoor[selNodes[i]];
                selNodesY[i] = m_m.nyCoor[selNodes[i]];
            }

            for (int i = 0; i < m_m.non; i++)
                if(!exclLandNodes || NodesType[i] < 99)
                    if (JTools.inPoly(m_m.nxCoor[i], m_m.nyCoor[i], selNodesX, selNodesY))
                        addNode(i);

            for (int i = 0; i < m_m.noe; i++)
                if (!selElems.Contains(i) && JTools.inPoly(m_m.exCoor[i], m_m.eyCoor[i], selNodesX, selNodesY))
                    selElems.Add(i);
        }

        private void delSelectedNodesAndElems()
        { 
            // Elements go first, then nodes, each sorted and deleted from the highest index down,
            // so a removal does not shift the positions still to be deleted; lstBathy entries are
            // removed alongside their elements for the same reason. initMesh runs once after all
            // deletions, then nodevf is re-read and the selection cleared.
            hasChanges = true;
            selElems.Sort();
            for (int i = selElems.Count() - 1; i >= 0; i--)
            {
                m_m.editDelElem(selElems[i], false);
                if (lstBathy != null)
                    lstBathy.RemoveAt(selElems[i]);
            }

            selNodes.Sort();
            for (int i = selNodes.Count() - 1; i >= 0; i--)
                m_m.editDelNode(selNodes[i], false);

            m_m.initMesh();
            nodevf = m_m.nodevf();
            resetSel();
        }
        
        private Point[] elemPoly(int e)
        {
            // Element nodes are stored flat in en, starting at eni[e], nonpe[e] of them; their
            // pixel positions form the drawn polygon.
            Point[] pts = new Point[m_m.nonpe[e]];
            for (int n = 0; n < m_m.nonpe[e]; n++)
                pts[n] = m_pp.graphCoor2PixelCoor(m_m.nxCoor[m_m.en[m_m.eni[e] + n]], m_m.nyCoor[m_m.en[m_m.eni[e] + n]]);
            return pts;
        }

        private Point[] voronoiNeigbours(int e)
        {
            // For each face of element e (in evf at the same eni offset), the element on the other
            // side supplies a Voronoi point in pixels; these are the star arms for a Voronoi drag.
            int nElems = m_m.nivfpe[e];
            Point[] elems =  new Point[nElems];
            for (int i = 0; i < nElems; i++)
            {
                int fvIdx = m_m.evf[m_m.eni[e] + i];
                int n = (m_m.vfe[fvIdx * 2] == e ? m_m.vfe[fvIdx * 2 + 1] : m_m.vfe[fvIdx * 2]);
                elems[i] = m_pp.graphCoor2PixelCoor(m_m.eVoronoiX[n], m_m.eVoronoiY[n]);
            }
            return elems;
        }

        private Point[] nodeNeigbours(int n)
        {
            // Reads curNode rather than its argument, returning the pixel positions of the nodes
            // at the far end of each face around it, or null when curNode is outside nodevf.
            if (curNode < nodevf.Length)
            {
                int nodevfLength = nodevf[curNode].Count();
                Point[] nodes = new Point[nodevfLength];
                for (int i = 0; i < nodevfLength; i++)
                {
                    int fvIdx = nodevf[curNode][i];
                    int node = (m_m.vfn[fvIdx * 2] == curNode ? m_m.vfn[fvIdx * 2 + 1] : m_m.vfn[fvIdx * 2]);
                    nodes[i] = m_pp.graphCoor2PixelCoor(m_m.nxCoor[node], m_m.nyCoor[node]);
                }
                return nodes;
            }
            return null;
        }

        private void addElem2Bathy(int ne)
        {
            // Value for a newly added element ne: each neighbour across a face (vfe entry not
            // negative) contributes its value weighted by centre distance over the total distance.
            // Example: neighbours at 10 (distance 1) and 20 (distance 3) give 10·1/4 + 20·3/4 =
            // 17.5. With no neighbours the value is 0. The result is appended, matching ne as the
            // last element.
            List<Tuple<int, double>> otherElems = new List<Tuple<int, double>>();
            double totDist = 0;
            for (int i = 0; i < m_m.nonpe[ne]; i++)
            {
                int n = m_m.evf[m_m.eni[ne] + i];
                int otherElm = (m_m.vfe[2 * n] == ne ? m_m.vfe[2 * n + 1] : m_m.vfe[2 * n]);
                if (otherElm >= 0)
                {
                    otherElems.Add(new Tuple<int, double>(otherElm, Math.Sqrt(Math.Pow(m_m.exCoor[ne] - m_m.exCoor[otherElm], 2) + Math.Pow(m_m.eyCoor[ne] - m_m.eyCoor[otherElm], 2))));
                    totDist += otherElems[otherElems.Count() - 1].Item2;
                }
            }

            double depth = 0;
            for (int i=0; i<otherElems.Count(); i++)
            {
                depth += lstBathy[otherElems[i].Item1] * otherElems[i].Item2 / totDist;
            }
            lstBathy.Add(depth);
        }
    }
}
