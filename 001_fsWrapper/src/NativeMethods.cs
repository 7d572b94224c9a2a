/*
 * Wraps managed flexsem objects behind raw pointers. alloc puts an object in a GCHandle, which
 * keeps it alive, and hands out the handle's IntPtr as a void*. get turns such a pointer back into
 * the object by casting the handle's Target. Each mesh and model entry point resolves its pointer
 * with get and forwards its arguments and return code to the matching Mesh2D or ModelInfo method.
 * A pointer stays usable from alloc until delete frees its handle; the copy, destroy and release
 * helpers work on raw struct bytes instead of handles.
 */
using System;
using System.Runtime.InteropServices;
using flexsem;

/// <summary>
/// The native half of the wrapper, written in C#: a pointer is the IntPtr of a GCHandle to the
/// managed object of namespace flexsem behind it.
/// </summary>
internal static unsafe class NativeMethods
{
    internal static void* alloc(object o) { return (void*)GCHandle.ToIntPtr(GCHandle.Alloc(o)); }
    /// <summary>
    /// The cast throws InvalidCastException when the handle holds an object of another type, for
    /// example a fsModelInfo* passed where a Mesh2D is expected.
    /// </summary>
    internal static T get<T>(void* p) { return (T)GCHandle.FromIntPtr((IntPtr)p).Target; }

    internal static int InitMesh(fsMesh2D* m) { return get<Mesh2D>(m).init(); }
    /// <summary>
    /// Clearing X, Y, T and E before init leaves every derived array sized for zero nodes and
    /// elements; init's return code is dropped.
    /// </summary>
    internal static void InitializeMesh2D(fsMesh2D* m) { Mesh2D M = get<Mesh2D>(m); M.X.Clear(); M.Y.Clear(); M.T.Clear(); M.E.Clear(); M.init(); }
    internal static int OptimRemNodesWith4TriElems(fsMesh2D* m) { return get<Mesh2D>(m).remNodesWith4TriElems(); }
    internal static int OptimCenterNodes(fsMesh2D* m, int nIter, bool triOnly) { return get<Mesh2D>(m).centerNodes(nIter, triOnly); }
    internal static int OptimMoveNodesTowardLargeElems(fsMesh2D* m, double factor, bool triOnly) { return get<Mesh2D>(m).moveNodesTowardLargeElems(factor, triOnly); }
    /// <summary>
    /// The arguments pass through unchanged: n is the target node, r the radius, p the falloff
    /// power and f the fraction, combined as drawNodesTowardNode describes.
    /// </summary>
    internal static int OptimDrawNodesTowardNode(fsMesh2D* m, int n, double r, double p, double f, bool triOnly) { return get<Mesh2D>(m).drawNodesTowardNode(n, r, p, f, triOnly); }
    internal static int PointElem(fsMesh2D* m, double x, double y) { return get<Mesh2D>(m).pointElem(x, y); }
    internal static int EditDelNode(fsMesh2D* m, int n, bool reInit) { return get<Mesh2D>(m).delNode(n, reInit); }
    internal static int EditDelElem(fsMesh2D* m, int e, bool reInit) { return get<Mesh2D>(m).delElem(e, reInit); }
    internal static int EditAddNode(fsMesh2D* m, double x, double y, int type, bool reInit) { return get<Mesh2D>(m).addNode(x, y, type, reInit); }
    internal static int UpdateVoronoiCoor(fsMesh2D* m, int e, double x, double y, bool reInit) { return get<Mesh2D>(m).updateVoronoiCoor(e, x, y, reInit); }

    /// <summary>
    /// The long cast on ts keeps the product in 64 bits; with startDT 1000, dt 60 and ts 3 the
    /// result is 1180.
    /// </summary>
    internal static long Ts2DT(fsModelInfo* mi, int ts) { return get<ModelInfo>(mi).ts2DT(ts); }
    internal static int FindTimestep(fsModelInfo* mi, long dt, int roundFloorCeil) { return get<ModelInfo>(mi).findTimestep(dt, roundFloorCeil); }

    /// <summary>
    /// Only drops the result file's model reference; its handle is freed separately through delete.
    /// </summary>
    internal static void DestroyResultFile(fsResultFile* rf) { get<ResultFile>(rf).mi = null; }
    /// <summary>
    /// Frees the GCHandle so the object can be collected; size is not read, and the pointer must
    /// not reach get afterwards.
    /// </summary>
    internal static void delete(void* p, ulong size) { GCHandle.FromIntPtr((IntPtr)p).Free(); }

    /// <summary>
    /// Destination comes first here, as in the other copy helpers, while Buffer.MemoryCopy takes
    /// the source first.
    /// </summary>
    internal static void __ExceptionPtrCopy(void* d, void* s) { Buffer.MemoryCopy(s, d, sizeof(std.exception_ptr), sizeof(std.exception_ptr)); }
    internal static void __ExceptionPtrDestroy(void* p) { clear(p, sizeof(std.exception_ptr)); }
    internal static void CopyCartGrid(LanreNix.JCartGrid* d, LanreNix.JCartGrid* s) { Buffer.MemoryCopy(s, d, sizeof(LanreNix.JCartGrid), sizeof(LanreNix.JCartGrid)); }
    internal static void CopyBuffer(std.CopyableBuffer* d, std.CopyableBuffer* s) { Buffer.MemoryCopy(s, d, sizeof(std.CopyableBuffer), sizeof(std.CopyableBuffer)); }
    /// <summary>
    /// Zeroes n bytes one at a time, for the destroy and release helpers.
    /// </summary>
    static void clear(void* p, int n) { for (int i = 0; i < n; i++) ((byte*)p)[i] = 0; }
    internal static void ReleaseBuffer(std.CopyableBuffer* p) { clear(p, sizeof(std.CopyableBuffer)); }
}

namespace flexsem
{
    [StructLayout(LayoutKind.Sequential)]
    public struct fsModelInfo { private long empty; }

    [StructLayout(LayoutKind.Sequential)]
    public struct fsResultFile { private long empty; }
}
