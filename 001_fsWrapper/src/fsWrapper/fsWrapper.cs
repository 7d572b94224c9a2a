/*
 * Wraps native mesh, model-info and result-file objects in managed classes that each hold a raw
 * pointer and forward calls to NativeMethods. In these wrappers, each method that calls
 * NativeMethods directly then calls GC.KeepAlive(this), so the wrapper stays reachable until the
 * native call returns. fsResultFileWrapper is the only wrapper whose Dispose frees native memory:
 * Dispose(true) calls DestroyNative, which destroys the object, deletes it and nulls the pointer.
 * The file also has null-guarded copy helpers for opaque native structs, runtime exception types,
 * and a singleton that runs registered handlers when the domain unloads or the process exits.
 */
using System;
using System.Collections;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;

using LanreNix;
using flexsem;
using std;

namespace fsWrapper
{
    public partial class fsMesh2DWrapper : IDisposable
    {
        // Il puntatore alla classe C++ 
        unsafe fsMesh2D* mesh2d = null;

        // Costruttore
        unsafe public fsMesh2DWrapper(fsMesh2D* m2d)
        {
            // Stores the pointer as given, with no null check and no copy. Dispose(bool) in this
            // class is empty, so the native mesh is not freed through this wrapper.
            this.mesh2d = m2d;
        }

        public unsafe int initMesh()
        {
            int result = NativeMethods.InitMesh(this.mesh2d);
            // Without KeepAlive, the wrapper could be collected once mesh2d has been read, while
            // native code is still working on the mesh.
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int optimRemNodesWith4TriElems()
        {
            int result = NativeMethods.OptimRemNodesWith4TriElems(this.mesh2d);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// U1 marshals the bool as a single byte, matching a one-byte native bool.
        /// </summary>
        public unsafe int optimCenterNodes(int nIterations,[MarshalAs(UnmanagedType.U1)] bool triOnly)
        {
            int result = NativeMethods.OptimCenterNodes(this.mesh2d, nIterations, triOnly);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int optimCenterNodes()
        {
            // Equivalent to optimCenterNodes(1, true): one iteration, with triOnly set.
            int result = NativeMethods.OptimCenterNodes(this.mesh2d, 1, true);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int optimMoveNodesTowardLargeElems(double factor, [MarshalAs(UnmanagedType.U1)] bool triOnly)
        {
            int result = NativeMethods.OptimMoveNodesTowardLargeElems(this.mesh2d, factor, triOnly);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int optimDrawNodesTowardNode(int n, double r, double p, double f, [MarshalAs(UnmanagedType.U1)] bool triOnly)
        {
            int result = NativeMethods.OptimDrawNodesTowardNode(this.mesh2d, n, r, p, f, triOnly);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int pointElem(double x, double y)
        {
            int result = NativeMethods.PointElem(this.mesh2d, x, y);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int editDelNode(int n)
        {
            // Same as editDelNode(n, true); the two-argument overload passes reInitMesh through
            // unchanged.
            int result = NativeMethods.EditDelNode(this.mesh2d, n, true);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int editDelNode(int n, [MarshalAs(UnmanagedType.U1)] bool reInitMesh)
        {
            int result = NativeMethods.EditDelNode(this.mesh2d, n, reInitMesh);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int editDelElem(int e)
        {
            // Same as editDelElem(e, true).
            int result = NativeMethods.EditDelElem(this.mesh2d, e, true);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int editDelElem(int e, [MarshalAs(UnmanagedType.U1)] bool reInitMesh)
        {
            int result = NativeMethods.EditDelElem(this.mesh2d, e, reInitMesh);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int editAddNode(double x, double y)
        {
            // Passes the fixed node type 99 and reInitMesh true; the four-argument overload lets
            // the caller choose both.
            int result = NativeMethods.EditAddNode(this.mesh2d, x, y, 99, true);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int editAddNode(double x, double y, int nodeType, [MarshalAs(UnmanagedType.U1)] bool reInitMesh)
        {
            int result = NativeMethods.EditAddNode(this.mesh2d, x, y, nodeType, reInitMesh);
            GC.KeepAlive(this);
            return result;
        }

        public int editAddElem(int[] elemNodes)
        {
            // Forwards with reInitMesh true. This method makes no native call itself, so it needs
            // no KeepAlive.
            return this.editAddElem(elemNodes, true);
        }

        public int editAddNodesElems(double[] nxc, double[] nyc, int[] elemNodes)
        {
            // Supplies the fixed trailing arguments 99 and 3; the 99 is the same value editAddNode
            // passes by default.
            return this.editAddNodesElems(nxc, nyc, elemNodes, 99, 3);
        }

        public int editAddSquareSection(double[] nxc, double[] nyc, int nLength)
        {
            // Supplies -1 and 1.0 as the two trailing arguments.
            return this.editAddSquareSection(nxc, nyc, nLength, -1, 1.0);
        }

        public unsafe int updateVoronoiCoor(int e, double x, double y)
        {
            // The last native argument is always false here, and this wrapper exposes no way to
            // change it.
            int result = NativeMethods.UpdateVoronoiCoor(this.mesh2d, e, x, y, false);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Empty: disposal releases nothing and leaves mesh2d set.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            // Dispose(true) is followed by SuppressFinalize, so a finalizer, if one exists, is
            // skipped after explicit disposal.
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
    /// <summary>
    /// Holds the native model-info pointer, which the constructor in fsModelInfoWrapper.cs sets;
    /// Dispose releases nothing.
    /// </summary>
    public partial class fsModelInfoWrapper : IDisposable
    {
        /// <summary>
        /// Public and null until something assigns it.
        /// </summary>
        public fsMesh2DWrapper mesh2d = null;

        // Il puntatore alla classe C++ 
        unsafe fsModelInfo* mInfo = null;

        public unsafe long ts2DT(int ts)
        {
            // Passes ts to the native model info and returns the long result unchanged.
            long result = NativeMethods.Ts2DT(this.mInfo, ts);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int findTimestep(long dt)
        {
            // Same as findTimestep(dt, 0).
            int result = NativeMethods.FindTimestep(this.mInfo, dt, 0);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe int findTimestep(long dt, int RoundFloorCeil)
        {
            // RoundFloorCeil is passed through without any range check.
            int result = NativeMethods.FindTimestep(this.mInfo, dt, RoundFloorCeil);
            GC.KeepAlive(this);
            return result;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
    public partial class miscWrapper
    {
    }
    public partial class fsResultFileWrapper : IDisposable
    {
        /// <summary>
        /// Public and null until something assigns it.
        /// </summary>
        public fsModelInfoWrapper mInfo = null;

        // Il puntatore alla classe C++ 
        private unsafe fsResultFile* rf;

        // Distruttore
        private unsafe void DestroyNative()
        {
            // Reads rf into a local once, so the null test and both native calls work on the same
            // pointer.
            fsResultFile* resultFile = this.rf;
            // The null test makes repeated disposal harmless: after the first run rf is null and
            // the block is skipped.
            if (resultFile != null)
            {
                // Destroys the native state before freeing its memory with delete, which receives
                // the fixed value 12024. Reversing the order would call destroy on freed memory.
                NativeMethods.DestroyResultFile(resultFile);
                NativeMethods.delete(resultFile, 12024ul);
                // Clearing rf stops a second destroy or delete on the same memory.
                this.rf = null;
            }
            GC.KeepAlive(this);
        }

        public float delVal
        {
            get
            {
                // Returns the constant -1e-30F on every read; no state is involved.
                return -1e-30F;
            }
        }

        /// <summary>
        /// Reads a timeseries for the selected itemNo and location
        /// </summary>
        /// <param name="itemNo">item number</param>
        /// <param name="elemNo">element number</param>
        /// <param name="layerNo">layer number</param>
        public double[] readTimeSeries(int itemNo, int elemNo, int layerNo)
        {
            // Supplies 0 and -1 for the last two parameters of the five-argument overload.
            return readTimeSeries(itemNo, elemNo, layerNo, 0, -1);
        }

        /// <summary>
        /// Reads a unevenly spaced timeseries for the selected itemNo constrained to timestep interval
        /// and tests against upper and lower data values.
        /// </summary>
        public int readTimeSeriesUET(int itemNo, long SDT, long EDT, out long[] dt, out double[] d)
        {
            // Fills in -1 and the data bounds -1e37 and 1e37. Those bounds are wide enough that
            // any double of smaller magnitude passes both tests.
            return readTimeSeriesUET(itemNo, SDT, EDT, out dt, out d, -1, -1e37, 1e37);
        }

        public int readTimeSeriesUET(int itemNo, out long[] dt, out double[] d)
        {
            // SDT -1 and EDT int.MaxValue (2147483647, widened to long) stand in for the whole
            // interval.
            return readTimeSeriesUET(itemNo, -1, int.MaxValue, out dt, out d, -1, -1e37, 1e37);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Native memory is released only when disposing is true, that is, through an explicit
            // Dispose call.
            if (disposing)
            {
                this.DestroyNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace std
{
    /// <summary>
    /// A 16-byte block for a native exception pointer; __ptr is only a placeholder.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct exception_ptr
    {
        private long __ptr;

        [SpecialName]
        unsafe public static void CopyFrom(exception_ptr* destination, exception_ptr* source)
        {
            // A null destination skips the copy; source is passed on without a check.
            if (destination != null)
            {
                NativeMethods.__ExceptionPtrCopy(destination, source);
            }
        }

        // Destructor
        [SpecialName]
        public unsafe static void Release(exception_ptr* target)
        {
            // Passes target to the native destroy with no null check here.
            NativeMethods.__ExceptionPtrDestroy(target);
        }
    }
}

namespace LanreNix
{
    [StructLayout(LayoutKind.Sequential, Size = 128)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct JCartGrid
    {
        private long empty;

        [SpecialName]
        public unsafe static void CopyFrom(JCartGrid* destination, JCartGrid* source)
        {
            // Copies only when destination is non-null; source goes to CopyCartGrid unchecked.
            if (destination != null)
            {
                NativeMethods.CopyCartGrid(destination, source);
            }
        }
    }
}

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct CopyableBuffer
    {
        private long empty;

        [SpecialName]
        unsafe public static void CopyFrom(CopyableBuffer* destination, CopyableBuffer* source)
        {
            // Copies only when destination is non-null; source goes to CopyBuffer unchecked.
            if (destination != null)
            {
                NativeMethods.CopyBuffer(destination, source);
            }
        }

        // Destructor
        [SpecialName]
        public unsafe static void Release(CopyableBuffer* target)
        {
            // Hands target to ReleaseBuffer with no null check here.
            NativeMethods.ReleaseBuffer(target);
        }
    }
}

namespace CppModuleRuntime
{
    [Serializable]
    internal class Exception : System.Exception
    {
        protected Exception(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public Exception(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// The placeholders are 0 for the runtime type, 1 for the message, 2 for the inner
        /// exception text and 3 for the nested exception text, filled in by ToString.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        private System.Exception nestedException;

        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads back the value that GetObjectData stored, so both places must use the same
            // "NestedException" key.
            this.NestedException = (System.Exception)info.GetValue("NestedException", typeof(System.Exception));
            GC.KeepAlive(this);
        }

        public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : base(message, innerException)
        {
            this.NestedException = nestedException;
        }

        public System.Exception NestedException
        {
            get
            {
                return this.nestedException;
            }
            set
            {
                this.nestedException = value;
            }
        }

        public override string ToString()
        {
            // A null inner or nested exception becomes an empty string, so its section prints
            // empty between the start and end markers.
            string inner = this.InnerException != null ? this.InnerException.ToString() : string.Empty;
            string nested = this.NestedException != null ? this.NestedException.ToString() : string.Empty;
            string text = string.Format(formatString, GetType(), Message ?? string.Empty, inner, nested);
            GC.KeepAlive(this);
            return text;
        }

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stores the nested exception after the base data, under the key that the
            // serialization constructor reads.
            info.AddValue("NestedException", this.NestedException, typeof(System.Exception));
            GC.KeepAlive(this);
        }
    }

    [Serializable]
    internal class ModuleLoadException : System.Exception
    {
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ModuleLoadException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        public ModuleLoadException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A stack of handlers, shared through the static singleton, that all run when the domain
    /// unloads or the process exits.
    /// </summary>
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Serialises AddHandler against the unload pass, so the stack is never pushed while it is
        /// being enumerated.
        /// </summary>
        private static object @lock;

        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            // Constrained region, with Monitor.Enter setting lockTaken, means the finally
            // block releases the lock only when it was actually acquired.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
                // PrepareDelegate readies the handler ahead of time for use from the constrained
                // region at unload.
                RuntimeHelpers.PrepareDelegate(handler);
                // Stack enumerates from the top, so the handler added last runs first: if A is
                // added and then B, B runs before A.
                this.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(ModuleUninitializer.@lock);
                }
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock is created before the singleton, so it exists before any handler can be
            // added.
            ModuleUninitializer.@lock = new object();
            ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler eventHandler = new EventHandler(this.SingletonDomainUnload);
            // One handler is subscribed to both events. The stack is never cleared, so if both
            // events fire, each registered handler runs once per event.
            AppDomain.CurrentDomain.DomainUnload += eventHandler;
            AppDomain.CurrentDomain.ProcessExit += eventHandler;
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
                // Enumerates without popping. An exception from one handler ends the loop and
                // skips the ones below it, while the finally blocks still dispose the enumerator
                // and release the lock.
                IEnumerator enumerator = base.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler)enumerator.Current)(source, arguments);
                    }
                }
                finally
                {
                    // A non-generic enumerator need not implement IDisposable, so it is disposed
                    // only if it does.
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(ModuleUninitializer.@lock);
                }
            }
        }
    }

    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}

namespace vc.cppcli.attributes.j
{
    /// <summary>
    /// The constructor discards name; the attribute only tags the assembly, and AllowMultiple lets
    /// it appear more than once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

namespace vc.cppcli.attributes.k
{
    /// <summary>
    /// Same empty shape as the other CppInlineNamespaceAttribute types; each lives in its own
    /// namespace, so the identical names do not clash.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

namespace vc.cppcli.attributes.g
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

namespace vc.cppcli.attributes.m
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

namespace vc.cppcli.attributes.o
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

namespace vc.cppcli.attributes.q
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}

namespace vc.cppcli.attributes.i
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string name)
        {
        }
    }
}
namespace flexsem
{
    /// <summary>
    /// A 768-byte block for the native mesh; the single long is only a placeholder.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 768)]
    [NativeCppClass]
    [UnsafeValueType]
    public struct fsMesh2D
    {
        private long empty;

        [SpecialName]
        public unsafe static void InitializeNative(fsMesh2D* mesh)
        {
            // Runs native initialisation on the memory at mesh in place, so the caller must supply
            // storage of at least the struct's 768 bytes.
            NativeMethods.InitializeMesh2D(mesh);
        }
    }
}
