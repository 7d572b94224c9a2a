// Stand-in for the Catfood.Shapefile library, which is not served here: the members that
// JChart.addCoastLines calls, handing the reading of the ESRI shapefile on to
// NetTopologySuite.IO.Esri.Shapefile. The dBase connection string is not needed for polygons.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;

namespace Catfood.Shapefile
{
    public struct PointD
    {
        public double X, Y;
        public PointD(double x, double y) { X = x; Y = y; }
    }

    public class Shape
    {
    }

    /// <summary>
    /// A polygon shape: one array of points a ring.
    /// </summary>
    public class ShapePolygon : Shape
    {
        public List<PointD[]> Parts = new List<PointD[]>();
    }

    /// <summary>
    /// The shapes of a .shp file; polygons become ShapePolygon, other geometries plain Shape.
    /// </summary>
    public class Shapefile : IEnumerable<Shape>
    {
        readonly string path;

        public Shapefile(string path, string connectionStringFormat)
        {
            this.path = path;
        }

        public IEnumerator<Shape> GetEnumerator()
        {
            foreach (Geometry g in NetTopologySuite.IO.Esri.Shapefile.ReadAllGeometries(path))
            {
                if (!(g is Polygon || g is MultiPolygon)) { yield return new Shape(); continue; }
                ShapePolygon sp = new ShapePolygon();
                for (int i = 0; i < g.NumGeometries; i++)
                {
                    Polygon p = (Polygon)g.GetGeometryN(i);
                    sp.Parts.Add(ring(p.ExteriorRing));
                    foreach (LineString hole in p.InteriorRings)
                        sp.Parts.Add(ring(hole));
                }
                yield return sp;
            }
        }

        static PointD[] ring(LineString r)
        {
            return r.Coordinates.Select(c => new PointD(c.X, c.Y)).ToArray();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
