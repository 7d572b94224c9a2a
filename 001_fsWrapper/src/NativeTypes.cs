/*
 * Declares fixed-size value types that stand for native C++ classes, so managed code can hold
 * pointers to them and reserve the right number of bytes for them. Each struct has one private
 * placeholder field. StructLayout Size, not that field, sets the footprint. The byte counts
 * therefore have to agree with the native layouts they mirror, or pointer arithmetic and embedding
 * will go out of step.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The 64-byte size comes from the attribute alone; the declared long fills only 8 of those bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct EHExceptionRecord
{
    private long empty;
    /// <summary>
    /// The nested parameter block is 32 bytes, half of the enclosing record, again fixed by Size
    /// rather than by its field.
    /// </summary>
    [CLSCompliant(false), StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    public struct EHParameters
    {
        private long empty;
    }
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HDC__
{
    private int empty;
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HINSTANCE__
{
    private int empty;
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HWND__
{
    private int empty;
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICLRRuntimeHost
{
    private long empty;
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICorRuntimeHost
{
    private long empty;
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct IUnknown
{
    private long empty;
}
/// <summary>
/// UnsafeValueType marks this 240-byte block as an unmanaged buffer that could be overrun, which
/// the runtime takes into account for locals of this type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 240)]
[NativeCppClass]
[UnsafeValueType]
internal struct JNetCdf
{
    private long empty;
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct TiXmlAttribute
{
    private long empty;
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct TiXmlAttributeSet
{
    private long empty;
}
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct TiXmlBase
{
    private long empty;
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct Entity
    {
        private long empty;
    }
}
[StructLayout(LayoutKind.Sequential, Size = 80)]
[NativeCppClass]
internal struct TiXmlComment
{
    private long empty;
}
