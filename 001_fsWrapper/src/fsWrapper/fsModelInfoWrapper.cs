/*
 * Exposes the ModelInfo behind a pointer, plus miscWrapper, which paints gridded NetCDF bathymetry
 * into an ARGB buffer through Raster. paintGrid reads the whole grid and closes the file, then
 * interpolates bilinearly at each pixel's centre and colours the value with the delegate that the
 * chosen overload supplies. Pixels outside the grid are left as they are.
 */
using System;
using flexsem;

namespace fsWrapper
{
    /// <summary>
    /// The model header, read from the flexsem.ModelInfo behind the pointer.
    /// </summary>
    public partial class fsModelInfoWrapper
    {
        internal unsafe fsModelInfoWrapper(fsModelInfo* mi)
        {
            this.mInfo = mi;
            // The mesh wrapper gets a pointer allocated for the mesh object that MI held at this
            // moment.
            this.mesh2d = new fsMesh2DWrapper((fsMesh2D*)NativeMethods.alloc(MI.mesh));
        }

        internal unsafe ModelInfo MI { get { return NativeMethods.get<ModelInfo>(this.mInfo); } }

        public int nt { get { return MI.nt; } }
        public int nol { get { return MI.nol; } }
        public int dt { get { return MI.dt; } }
        public long startDT { get { return MI.startDT; } }
        public int layerType { get { return MI.layerType; } }
        public int[] ebli { get { return MI.ebli; } }
        public int[] fbli { get { return MI.fbli; } }
        public double[][] fdz { get { return MI.fdz; } }
        /// <summary>
        /// Read from the mesh's nivf.
        /// </summary>
        public int totNoUvf { get { return MI.mesh.nivf; } }
        public int totNoUPnts { get { return MI.totNoUPnts; } }

        public double[] layerDepth() { return MI.layerDepth(); }
        public double[] dz() { return MI.dz; }
        public double[] elemBathy() { return MI.bathy; }
        public int[] botlayerIdx() { return MI.botlayerIdx(); }
        public string ts2StrDT(int ts) { return ModelInfo.longDT2StrDT(ts2DT(ts)); }

        /// <summary>
        /// fdz again, from the element depths d of a decoupled file.
        /// </summary>
        public void updateDZf(double[] d, double[] u) { MI.initFaces(d); }

        public unsafe fsMesh2DWrapper ise2VMesh(int[] ei, double[] x)
        {
            // Wraps the mesh that MI.ise2VMesh builds from the elements ei and positions x in a
            // new pointer and wrapper.
            return new fsMesh2DWrapper((fsMesh2D*)NativeMethods.alloc(MI.ise2VMesh(ei, x)));
        }
    }

    /// <summary>
    /// Gridded bathymetry from a NetCDF file: a 2-D variable over two 1-D coordinate variables
    /// named by its dimensions, interpolated bilinearly to the pixels of a buffer.
    /// </summary>
    public partial class miscWrapper
    {
        public int readNetCdfBathyAndInterpOnBitmap(string file, byte[] buf, int w, int h, int nColorLevels,
            double xmin, double xmax, double ymin, double ymax, double zmin, double zmax, int[] pal)
        {
            Raster r = new Raster(buf, w, h, xmin, xmax, ymin, ymax, pal);
            // The level is floor((z − zmin) / (zmax − zmin) × nColorLevels). Raster.level clamps
            // it to 0..nColorLevels−1.
            return paintGrid(file, r, z => r.colour(z, nColorLevels, zmin, zmax));
        }

        public int readNetCdfBathyAndInterpOnBitmap(string file, byte[] buf, int w, int h,
            double xmin, double xmax, double ymin, double ymax, double[] levels, int[] pal)
        {
            Raster r = new Raster(buf, w, h, xmin, xmax, ymin, ymax, pal);
            // levels holds n + 1 bounds for n classes. z goes to the first class whose upper bound
            // is above it, and the last class also takes everything above. With levels {0, 5, 10,
            // 20}, z = 7 gives class 1, z = 25 gives class 2 and z = −3 gives class 0.
            int n = levels.Length - 1;
            return paintGrid(file, r, z =>
            {
                int i = 0;
                while (i < n - 1 && z >= levels[i + 1]) i++;
                return r.level(i, n);
            });
        }

        static int paintGrid(string file, Raster r, Func<double, int> colourOf)
        {
            double[] gx = null, gy = null, z = null;
            int nc, nvars;
            NetCdf.check(NetCdf.nc_open(file, 0, out nc));
            try
            {
                NetCdf.check(NetCdf.nc_inq_nvars(nc, out nvars));
                // Takes the first variable with two dimensions whose dimension names are both
                // variables. Dimension 0 is y and dimension 1 is x, so z is stored one x row per
                // y.
                for (int v = 0; v < nvars && z == null; v++)
                {
                    int[] d = NetCdf.dims(nc, v), id = new int[2];
                    if (d.Length != 2 || NetCdf.nc_inq_varid(nc, NetCdf.dimName(nc, d[0]), out id[0]) != 0 || NetCdf.nc_inq_varid(nc, NetCdf.dimName(nc, d[1]), out id[1]) != 0)
                        continue;
                    gy = NetCdf.doubles(nc, NetCdf.dimName(nc, d[0]));
                    gx = NetCdf.doubles(nc, NetCdf.dimName(nc, d[1]));
                    z = NetCdf.doubles(nc, NetCdf.varName(nc, v));
                }
            }
            finally { NetCdf.nc_close(nc); }
            if (z == null) throw new InvalidOperationException("No gridded variable in " + file);
            for (int j = 0; j < r.h; j++)
                for (int i = 0; i < r.w; i++)
                {
                    // Pixel centres come from r.x and r.y. A pixel outside either axis keeps its
                    // existing bytes.
                    double fx = cell(gx, r.x(i)), fy = cell(gy, r.y(j));
                    if (fx < 0 || fy < 0) continue;
                    // Clamping to Length − 2 keeps ix + 1 in range on the last grid point, where t
                    // becomes 1. With gx {0, 10, 20}, x = 15 gives fx = 1.5, ix = 1 and tx = 0.5.
                    int ix = Math.Min((int)fx, gx.Length - 2), iy = Math.Min((int)fy, gy.Length - 2);
                    double tx = fx - ix, ty = fy - iy;
                    Func<int, int, double> Z = (a, b) => z[(iy + b) * gx.Length + ix + a];
                    r.set(i, j, colourOf((1 - ty) * ((1 - tx) * Z(0, 0) + tx * Z(1, 0)) + ty * ((1 - tx) * Z(0, 1) + tx * Z(1, 1))));
                }
            return 0;
        }

        // fractional index of v in the ascending or descending axis a, -1 outside it
        static double cell(double[] a, double v)
        {
            // The product is ≤ 0 only when v lies between the two points, so both ascending and
            // descending axes work, and a point shared by two segments falls in the earlier one.
            // With a {30, 20, 10} and v = 25, k = 0 and the result is 0.5.
            for (int k = 0; k + 1 < a.Length; k++)
                if ((v - a[k]) * (v - a[k + 1]) <= 0)
                    return k + (a[k + 1] == a[k] ? 0 : (v - a[k]) / (a[k + 1] - a[k]));
            return -1;
        }
    }
}
