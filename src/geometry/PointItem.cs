using System.Collections.Generic;
using Bentley.Geometry.Common;
using Bentley.Geometry;
using wrapper;

namespace geometry
{
    public class PointItem : Item
    {
        public PointItem()
        {
        }

        /// <summary>
        /// Recursively bisects the fraction range [lhs, rhs] and adds midpoints in order whenever
        /// half the chord is at least tolerance. Recursion stops once the list holds more than 256
        /// points.
        /// </summary>
        public static void Subdivide(List<WPoint3d> result, IBoundedParametricCurve proxy, double tolerance, double lhs, double rhs)
        {
            if (result.Count <= 256)
            {
                var lpt = proxy.PointAtFraction(lhs);
                var rpt = proxy.PointAtFraction(rhs);
                if (lpt.Distance(ref rpt) * 0.5 >= tolerance)
                {
                    var mid = (rhs - lhs) * 0.5;
                    // A reversed range, where rhs is less than lhs, gives a negative mid, and no
                    // further subdivision happens.
                    if (!(mid < 0.0))
                    {
                        Subdivide(result, proxy, tolerance, lhs, mid + lhs);
                        var mpt = mid + lhs;
                        var preciseAt = proxy.PointAtFraction(mpt);
                        result.Add(CreatePoint(ref preciseAt));
                        Subdivide(result, proxy, tolerance, mpt, rhs);
                    }
                }
            }
        }

        /// <summary>
        /// Reads every vertex in order. The result of TryGetPoint is not checked, so a failed read
        /// adds a default point.
        /// </summary>
        // The host's LineString and CircularArc are qualified here and below: inside namespace
        // geometry the plain names are the program's own classes.
        public static List<WPoint3d> GetPoints(Bentley.Geometry.Common.LineString str)
        {
            if (str == null)
                return null;

            var points = new List<WPoint3d>();
            var num = str.GetPointCount();
            for (var index = 0; index < num; ++index)
            {
                DPoint3d pt = new DPoint3d();
                str.TryGetPoint(index, out pt);
                points.Add(CreatePoint(ref pt));
            }

            return points;
        }

        public static List<WPoint3d> GetPoints(LineSegment seg)
        {
            if (seg == null)
                return null;

            seg.GetLineSegment(out DPoint3d p1, out DPoint3d p2);
            var points = new List<WPoint3d>();
            points.Add(CreatePoint(ref p1));
            points.Add(CreatePoint(ref p2));

            return points;
        }

        /// <summary>
        /// The point list starts with the curve start, is densified between the ends with a tolerance
        /// equal to 5% of the XY length, and ends with the curve end point.
        /// </summary>
        public static List<WPoint3d> GetPoints(TransitionSpiral 
            item)
        {
            if (item == null)
                return null;
            IBoundedParametricCurve proxy = GeometryProxy.BoundedParametricCurveProxy(item);
            var points = new List<WPoint3d>();
            // Returns null when the proxy is null or the XY length is zero.
            if (proxy == null || (proxy.LengthXY()).IsZero())
                return null;
            var point = proxy.PointAtFraction(0.0);
            points.Add(CreatePoint(ref point));
            Subdivide(points, proxy, (proxy.LengthXY()) * 0.05, 0.0, 1.0);
            point = proxy.PointAtFraction(1.0);
            points.Add(CreatePoint(ref point));
            return points;
        }

        public static List<WPoint3d> GetPoints(Bentley.Geometry.Common.CircularArc item)
        {
            if (item == null)
                return null;
            
            IBoundedParametricCurve proxy = GeometryProxy.BoundedParametricCurveProxy(item);
            var points = new List<WPoint3d>();
            if (proxy == null || (proxy.LengthXY()).IsZero())
                return null;
            var point = proxy.PointAtFraction(0.0);
            points.Add(CreatePoint(ref point));
            Subdivide(points, proxy, (proxy.LengthXY()) * 0.05, 0.0, 1.0);
            point = proxy.PointAtFraction(1.0);
            points.Add(CreatePoint(ref point));
            return points;
        }

        public static List<WPoint3d> GetPoints(BsplineCurve item)
        {
            if (item == null)
                return null;

            IBoundedParametricCurve proxy = GeometryProxy.BoundedParametricCurveProxy(item);
            var points = new List<WPoint3d>();
            if (proxy == null || (proxy.LengthXY()).IsZero())
                return null;
            var point = proxy.PointAtFraction(0.0);
            points.Add(CreatePoint(ref point));
            Subdivide(points, proxy, (proxy.LengthXY()) * 0.05, 0.0, 1.0);
            point = proxy.PointAtFraction(1.0);
            points.Add(CreatePoint(ref point));
            return points;
        }
    }
}
