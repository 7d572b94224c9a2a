/*
 * Stores a mesh of polygonal elements as flat arrays: a node count for each element, one
 * concatenated list of node indices for all elements, and node and element coordinates. Face
 * arrays and Voronoi arrays are added later through popFaces and popVoronoiPts. The constructor
 * builds elemIdx, the start offset of each element within elemNodes. elemNodeCoors uses those
 * offsets to gather one element's node positions as PointF values.
 */
using System.Drawing;

namespace JLib.JChart
{
    public class mesh
    {
        public int[] noNodesPerElem;
        /// <summary>
        /// The element count is taken from the length of noNodesPerElem, so it tracks whichever
        /// array was passed to the constructor.
        /// </summary>
        public int noe { get { return noNodesPerElem.Length; } }
        public int[] elemNodes;
        public double[] nodeXCoor;
        public double[] nodeYCoor;
        public double[] elemXCoor;
        public double[] elemYCoor;
        public int[] vfn;
        public int[] vft;
        public int[] evf;
        public int[] vfe;
        public double[] eVoronoiX;
        public double[] eVoronoiY;
        public double[] anglesVF;
        /// <summary>
        /// Holds running-sum offsets: the nodes of element a occupy elemNodes[elemIdx[a]] through
        /// elemIdx[a] + noNodesPerElem[a] - 1.
        /// </summary>
        private int[] elemIdx;
        public int nivf;

        public mesh(int[] noNodesPerElem, int[] elemNodes, double[] nodeXCoor, double[] nodeYCoor, double[] elemXCoor, double[] elemYCoor)
        {
            this.noNodesPerElem = noNodesPerElem;
            this.elemNodes = elemNodes;
            this.nodeXCoor = nodeXCoor;
            this.nodeYCoor = nodeYCoor;
            this.elemXCoor = elemXCoor;
            this.elemYCoor = elemYCoor;
            popElemIdx();
        }

        public void popFaces(int[] vfn, int[] vft, int[] evf, int[] vfe, int nivf)
        {
            this.vfn = vfn;
            this.vft = vft;
            this.nivf = nivf;
            this.evf = evf;
            this.vfe = vfe;
        }

        /// <summary>
        /// This overload sets only the two node and type arrays, and it leaves evf, vfe and nivf as
        /// they were.
        /// </summary>
        public void popFaces(int[] vfn, int[] vft)
        {
            this.vfn = vfn;
            this.vft = vft;
        }

        public void popVoronoiPts(double[] eVoronoiX, double[] eVoronoiY, double[] anglesVF)
        {
            this.eVoronoiX = eVoronoiX;
            this.eVoronoiY = eVoronoiY;
            this.anglesVF = anglesVF;
        }

        private void popElemIdx()
        {
            // With no elements, the array stays empty and the loop below is skipped.
            this.elemIdx = new int[noNodesPerElem.Length];

            if (noNodesPerElem.Length > 0)
            {
                elemIdx[0] = 0;
                for (int a = 1; a < noNodesPerElem.Length; a++)
                {
                    // Node counts {3, 4, 3} give the offsets {0, 3, 7}.
                    elemIdx[a] = elemIdx[a - 1] + noNodesPerElem[a - 1];
                }
            }
        }

        public PointF[] elemNodeCoors(int e)
        {
            PointF[] ec = new PointF[noNodesPerElem[e]];

            for (int i=0; i<noNodesPerElem[e]; i++)
            {
                // Each node index is looked up through the element's offset, and its double
                // coordinates are narrowed to float for GDI+ drawing.
                ec[i] = new PointF((float)nodeXCoor[elemNodes[elemIdx[e] + i]], (float)nodeYCoor[elemNodes[elemIdx[e] + i]]);
            }

            return ec;
        }
    }
}
