/*
 * Declares three point style values usable as a simple choice.
 */
using JLib;

namespace JLib.JChart
{
    /// <summary>
    /// Values default to 0, 1, 2 in declared order.
    /// </summary>
    public enum pointStyle { circle, square, triangleUp }
}
