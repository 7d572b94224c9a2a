/*
 * Declares P/Invoke bindings to the NetCDF C library and wraps them so that check turns any
 * nonzero status into an InvalidOperationException. The helpers build on each other: dims lists a
 * variable's dimension ids, dimLen sizes them, and varLen multiplies those sizes into a value
 * count. doubles and ints look a variable up by name, allocate that many values and read it whole.
 * att reads a 64-bit integer global attribute.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace flexsem
{
    /// <summary>
    /// The calls of the NetCDF C library (libnetcdf) that the result and bathymetry readers use.
    /// </summary>
    internal static class NetCdf
    {
        const string lib = "netcdf";
        public const int NC_GLOBAL = -1;

        /// <summary>
        /// String arguments are marshalled as ANSI by default; the ncid from nc_open is the handle
        /// every other call takes.
        /// </summary>
        [DllImport(lib)] public static extern int nc_open(string path, int mode, out int ncid);
        [DllImport(lib)] public static extern int nc_close(int ncid);
        [DllImport(lib)] public static extern int nc_inq_nvars(int ncid, out int nvars);
        /// <summary>
        /// The length is size_t in C, so IntPtr carries its native width.
        /// </summary>
        [DllImport(lib)] public static extern int nc_inq_dimlen(int ncid, int dimid, out IntPtr len);
        [DllImport(lib)] public static extern int nc_inq_dimname(int ncid, int dimid, StringBuilder name);
        [DllImport(lib)] public static extern int nc_inq_varid(int ncid, string name, out int varid);
        [DllImport(lib)] public static extern int nc_inq_varname(int ncid, int varid, StringBuilder name);
        [DllImport(lib)] public static extern int nc_inq_varndims(int ncid, int varid, out int ndims);
        [DllImport(lib)] public static extern int nc_inq_vardimid(int ncid, int varid, int[] dimids);
        [DllImport(lib)] public static extern int nc_get_att_longlong(int ncid, int varid, string name, out long v);
        [DllImport(lib)] public static extern int nc_get_var_double(int ncid, int varid, double[] v);
        [DllImport(lib)] public static extern int nc_get_var_int(int ncid, int varid, int[] v);
        /// <summary>
        /// start and count are size_t arrays with one entry per dimension, giving the corner and
        /// shape of the block read.
        /// </summary>
        [DllImport(lib)] public static extern int nc_get_vara_float(int ncid, int varid, IntPtr[] start, IntPtr[] count, float[] v);

        public static void check(int status)
        {
            if (status != 0) throw new InvalidOperationException("NetCDF error " + status);
        }

        public static string varName(int ncid, int varid)
        {
            // A capacity of 257 leaves room for an NC_MAX_NAME (256) character name plus the
            // terminating zero.
            StringBuilder sb = new StringBuilder(257);
            check(nc_inq_varname(ncid, varid, sb));
            return sb.ToString();
        }

        public static int[] dims(int ncid, int varid)
        {
            int n;
            check(nc_inq_varndims(ncid, varid, out n));
            int[] d = new int[n];
            // A scalar variable has no dimensions, so the id query is skipped and varLen gives 1.
            if (n > 0) check(nc_inq_vardimid(ncid, varid, d));
            return d;
        }

        public static int dimLen(int ncid, int dimid)
        {
            IntPtr len;
            check(nc_inq_dimlen(ncid, dimid, out len));
            return (int)len;
        }

        public static string dimName(int ncid, int dimid)
        {
            StringBuilder sb = new StringBuilder(257);
            check(nc_inq_dimname(ncid, dimid, sb));
            return sb.ToString();
        }

        public static int varLen(int ncid, int varid)
        {
            int n = 1;
            // Dimensions of length 10 and 4 give 40; no dimensions give 1.
            foreach (int d in dims(ncid, varid)) n *= dimLen(ncid, d);
            return n;
        }

        public static double[] doubles(int ncid, string name)
        {
            int id;
            check(nc_inq_varid(ncid, name, out id));
            // The array is sized from the full shape because nc_get_var_double fills every value
            // in one call.
            double[] v = new double[varLen(ncid, id)];
            check(nc_get_var_double(ncid, id, v));
            return v;
        }

        public static int[] ints(int ncid, string name)
        {
            int id;
            check(nc_inq_varid(ncid, name, out id));
            int[] v = new int[varLen(ncid, id)];
            check(nc_get_var_int(ncid, id, v));
            return v;
        }

        public static long att(int ncid, string name)
        {
            long v;
            // NC_GLOBAL selects a file-wide attribute instead of one attached to a variable.
            check(nc_get_att_longlong(ncid, NC_GLOBAL, name, out v));
            return v;
        }
    }
}
