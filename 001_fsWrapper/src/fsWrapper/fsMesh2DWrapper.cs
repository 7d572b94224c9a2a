/*
 * Gives the arrays and edit operations of the Mesh2D behind the mesh2d pointer, one member per
 * array or edit. Each member goes through M, which resolves the pointer again with
 * NativeMethods.get on every access and then forwards the call. The properties return whatever
 * arrays the Mesh2D holds at that moment. The edit methods pass Mesh2D's integer results back
 * unchanged.
 */
using System.Runtime.InteropServices;
using flexsem;

namespace fsWrapper
{
    /// <summary>
    /// The mesh arrays and edits, read from the flexsem.Mesh2D behind the pointer; the arrays
    /// are those of the last initMesh.
    /// </summary>
    public partial class fsMesh2DWrapper
    {
        /// <summary>
        /// Resolves the pointer on every use. No Mesh2D reference is kept in this wrapper.
        /// </summary>
        unsafe Mesh2D M { get { return NativeMethods.get<Mesh2D>(this.mesh2d); } }

        public int non { get { return M.non; } }
        public int noe { get { return M.noe; } }
        public double[] nxCoor { get { return M.nx; } }
        public double[] nyCoor { get { return M.ny; } }
        public int[] nt { get { return M.nt; } }
        public int[] nonpe { get { return M.nonpe; } }
        public int[] en { get { return M.en; } }
        public int[] eni { get { return M.eni; } }
        public double[] exCoor { get { return M.ex; } }
        public double[] eyCoor { get { return M.ey; } }
        public int nvf { get { return M.nvf; } }
        public int nivf { get { return M.nivf; } }
        public int[] vfn { get { return M.vfn; } }
        public int[] vfe { get { return M.vfe; } }
        public int[] vft { get { return M.vft; } }
        public int[] evf { get { return M.evf; } }
        public int[] nivfpe { get { return M.nivfpe; } }
        public double[] vfxCoor { get { return M.vfx; } }
        public double[] vfyCoor { get { return M.vfy; } }
        public double[] vfl { get { return M.vfl; } }
        public double[] vfxNormL { get { return M.vfxN; } }
        public double[] vfyNormL { get { return M.vfyN; } }
        public double[] eVoronoiX { get { return M.vorX; } }
        public double[] eVoronoiY { get { return M.vorY; } }
        public bool[] eIsAcute { get { return M.eIsAcute; } }
        public double[] anglesVF { get { return M.anglesVF; } }
        /// <summary>
        /// Returns the flag that the Mesh2D holds.
        /// </summary>
        public bool isOrthogonal { get { return M.isOrthogonal; } }

        public double[] anglesVFMaxPerElem() { return M.anglesVFMaxPerElem(); }
        public int[][] nodevf() { return M.nodevf(); }
        /// <summary>
        /// Mesh2D fills the ref arrays ei and dist for the section through the points x, y.
        /// </summary>
        public void sectionIntersections(double[] x, double[] y, ref int[] ei, ref double[] dist) { M.sectionIntersections(x, y, ref ei, ref dist); }
        /// <summary>
        /// MarshalAs U1 makes the bool cross to native callers as a single byte. reInitMesh is
        /// passed through to Mesh2D.addElem.
        /// </summary>
        public int editAddElem(int[] elemNodes, [MarshalAs(UnmanagedType.U1)] bool reInitMesh) { return M.addElem(elemNodes, reInitMesh); }
        public int editAddNodesElems(double[] nxc, double[] nyc, int[] elemNodes, int nodeType, int nodesPerElem) { return M.addNodesElems(nxc, nyc, elemNodes, nodeType, nodesPerElem); }
        public int editAddSquareSection(double[] nxc, double[] nyc, int nLength, int nWidth, double width) { return M.addSquareSection(nxc, nyc, nLength, nWidth, width); }
        public int editDelNodesElems(int[] elems, int[] nodes) { return M.delNodesElems(elems, nodes); }
        public int editRenumberNodes(int[] nodes) { return M.renumberNodes(nodes); }
        /// <summary>
        /// Moves node n to (x, y) in the Mesh2D.
        /// </summary>
        public void updateNodeCoor(int n, double x, double y) { M.updateNodeCoor(n, x, y); }
        public string toString() { return M.toString(); }
    }
}
