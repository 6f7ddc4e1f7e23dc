// Stand-in for the CAD host SDK's geometry in drawing units (Bentley.GeometryNET): the points,
// vectors, angles, ellipses, segments, B-spline curves and meshes the program passes to the
// drawing elements it creates. Only the members the program uses are declared, plus read access
// to the data for the elements that hold them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.GeometryNET
{
    public struct DPoint3d
    {
        public DPoint3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public struct DVector3d
    {
        public DVector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public struct Angle
    {
        private double radians;

        public double Radians { get { return radians; } }

        public double Degrees { get { return radians * 180.0 / Math.PI; } }

        public static Angle FromRadians(double radians)
        {
            return new Angle { radians = radians };
        }
    }

    /// <summary>
    /// An elliptic arc: center + cos(a) vector0 + sin(a) vector90 for a from start through sweep.
    /// </summary>
    public struct DEllipse3d
    {
        public DEllipse3d(DPoint3d center, DVector3d vector0, DVector3d vector90, Angle start, Angle sweep)
        {
            Center = center;
            Vector0 = vector0;
            Vector90 = vector90;
            Start = start;
            Sweep = sweep;
        }

        public DPoint3d Center { get; }
        public DVector3d Vector0 { get; }
        public DVector3d Vector90 { get; }
        public Angle Start { get; }
        public Angle Sweep { get; }
    }

    public struct DSegment3d
    {
        public DPoint3d StartPoint { get; set; }
        public DPoint3d EndPoint { get; set; }
    }

    public class MSBsplineCurve
    {
        private MSBsplineCurve(IList<DPoint3d> poles, IList<double> weights, IList<double> knots, int order, bool closed)
        {
            Poles = poles.ToList();
            Weights = weights?.ToList();
            Knots = knots?.ToList();
            Order = order;
            Closed = closed;
        }

        public IList<DPoint3d> Poles { get; }
        /// <summary>Null for a non-rational curve.</summary>
        public IList<double> Weights { get; }
        public IList<double> Knots { get; }
        public int Order { get; }
        public bool Closed { get; }

        public static MSBsplineCurve CreateFromPoles(IList<DPoint3d> poles, IList<double> weights, IList<double> knots, int order, bool closed)
        {
            return new MSBsplineCurve(poles, weights, knots, order, closed);
        }
    }

    public class FacetOptions
    {
        public static FacetOptions New()
        {
            return new FacetOptions();
        }
    }

    /// <summary>
    /// A mesh: points and a point index list of 1-based indices, negative for an edge that is not
    /// visible, 0 ending each face.
    /// </summary>
    public class PolyfaceHeader
    {
        internal PolyfaceHeader(IList<DPoint3d> points, IList<int> pointIndex)
        {
            Points = points.ToList();
            PointIndex = pointIndex.ToList();
        }

        public IList<DPoint3d> Points { get; }
        public IList<int> PointIndex { get; }

        /// <summary>The number of non-empty faces.</summary>
        public int FacetCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < PointIndex.Count; i++)
                    if (PointIndex[i] == 0 && i > 0 && PointIndex[i - 1] != 0)
                        count++;
                return count;
            }
        }
    }

    public class PolyfaceConstruction
    {
        private readonly List<DPoint3d> points = new List<DPoint3d>();
        private readonly List<int> pointIndex = new List<int>();

        public PolyfaceConstruction(FacetOptions options)
        {
        }

        /// <summary>The 0-based index of the point, added if no equal point is there yet.</summary>
        public int FindOrAddPoint(ref DPoint3d point)
        {
            int index = points.IndexOf(point);
            if (index >= 0)
                return index;
            points.Add(point);
            return points.Count - 1;
        }

        /// <summary>Adds the 0-based point index to the current face.</summary>
        public void AddPointIndex(int index, bool visible)
        {
            pointIndex.Add(visible ? index + 1 : -(index + 1));
        }

        public void AddPointIndexTerminator()
        {
            pointIndex.Add(0);
        }

        /// <summary>The mesh built so far, its last face ended.</summary>
        public PolyfaceHeader GetClientMesh()
        {
            var index = new List<int>(pointIndex);
            if (index.Count > 0 && index[index.Count - 1] != 0)
                index.Add(0);
            return new PolyfaceHeader(points, index);
        }
    }
}

namespace Bentley.GeometryNET.Common
{
    /// <summary>Anchor for the namespace, which the program only imports.</summary>
    public static class _NsAnchor
    {
    }
}
