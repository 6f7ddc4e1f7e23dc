// Stand-in for the CAD host SDK's geometry: points, vectors and angles (Bentley.Geometry) and the
// geometry objects stored in EC instances (Bentley.Geometry.Common), with their extended data.
// Only the members the program uses are declared; curve evaluation is computed for real.
//
// Conventions of this stand-in:
// - A placement is a right-handed frame: origin, Z axis, and an X axis made perpendicular to Z;
//   Y = Z x X. Arc angles and spiral bearings are measured in the placement's XY plane from X.
// - A circular arc is origin + R (cos a X + sin a Y) for a from start to start + sweep.
// - A transition spiral (clothoid) starts at the placement origin with the start bearing; its
//   curvature varies linearly with length from 1/startRadius to 1/endRadius (radius 0 = straight),
//   and it turns towards the end bearing (the shorter way round). The active start and end
//   fractions select the part of it that is the curve.
// - Fractions of line strings and chains are fractions of length; fractions of arcs, spirals and
//   B-splines are fractions of their parameter (of length for the spiral). Tangents are the
//   derivatives with respect to the fraction.
// - An indexed mesh holds coordinates and 1-based coordinate indices, with 0 ending a face.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Bentley.Geometry
{
    public struct DPoint3d
    {
        public double x, y, z;

        public DPoint3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public double X { get { return x; } }
        public double Y { get { return y; } }
        public double Z { get { return z; } }

        public double Distance(ref DPoint3d other)
        {
            double dx = other.x - x, dy = other.y - y, dz = other.z - z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }

    public struct DVector3d
    {
        private double x, y, z;

        public DVector3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public DVector3d(ref DPoint3d from, ref DPoint3d to)
            : this(to.x - from.x, to.y - from.y, to.z - from.z)
        {
        }

        public double X { get { return x; } }
        public double Y { get { return y; } }
        public double Z { get { return z; } }

        /// <summary>Scales to unit length; a zero vector stays zero.</summary>
        public void NormalizeInPlace()
        {
            double m = Vec.Length(this);
            if (m > 0)
                this = Vec.Scale(this, 1 / m);
        }

        /// <summary>Angle of the XY projection from the X axis, in (-180, 180] degrees.</summary>
        public Angle AngleXY
        {
            get { return Angle.FromRadians(Math.Atan2(y, x)); }
        }

        /// <summary>Unsigned angle between the two vectors, in [0, 180] degrees.</summary>
        public Angle AngleTo(ref DVector3d other)
        {
            return Angle.FromRadians(Math.Atan2(Vec.Length(Vec.Cross(this, other)), Vec.Dot(this, other)));
        }

        /// <summary>True when both vectors are non-zero and lie along one line.</summary>
        public bool IsParallelOrOppositeTo(ref DVector3d other)
        {
            double a = Vec.Length(this), b = Vec.Length(other);
            if (a == 0 || b == 0)
                return false;
            return Vec.Length(Vec.Cross(this, other)) <= 1e-10 * a * b;
        }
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

        public static Angle operator *(Angle a, double f)
        {
            return FromRadians(a.radians * f);
        }

        /// <summary>The angle in radians.</summary>
        public static implicit operator double(Angle a)
        {
            return a.radians;
        }
    }

    public static class DoubleExtensions
    {
        public static bool IsZero(this double value)
        {
            return Math.Abs(value) <= 1e-12;
        }
    }

    /// <summary>Vector arithmetic used inside the stand-in.</summary>
    internal static class Vec
    {
        internal static DVector3d Sub(DPoint3d a, DPoint3d b) { return new DVector3d(a.x - b.x, a.y - b.y, a.z - b.z); }
        internal static DPoint3d Add(DPoint3d p, DVector3d v) { return new DPoint3d(p.x + v.X, p.y + v.Y, p.z + v.Z); }
        internal static DVector3d Add(DVector3d a, DVector3d b) { return new DVector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        internal static DVector3d Scale(DVector3d v, double f) { return new DVector3d(v.X * f, v.Y * f, v.Z * f); }
        internal static double Dot(DVector3d a, DVector3d b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        internal static DVector3d Cross(DVector3d a, DVector3d b) { return new DVector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X); }
        internal static double Length(DVector3d v) { return Math.Sqrt(Dot(v, v)); }
        internal static double LengthXY(DVector3d v) { return Math.Sqrt(v.X * v.X + v.Y * v.Y); }
        internal static DPoint3d Lerp(DPoint3d a, DPoint3d b, double f) { return Add(a, Scale(Sub(b, a), f)); }

        internal static DVector3d Unit(DVector3d v)
        {
            v.NormalizeInPlace();
            return v;
        }

        /// <summary>Composite Simpson rule of f over [a, b] with n (even) intervals.</summary>
        internal static double Simpson(Func<double, double> f, double a, double b, int n)
        {
            double h = (b - a) / n, sum = f(a) + f(b);
            for (int i = 1; i < n; i++)
                sum += f(a + i * h) * (i % 2 == 1 ? 4 : 2);
            return sum * h / 3;
        }
    }
}

namespace Bentley.Geometry.Common
{
    using Bentley.Geometry;

    // ---------------------------------------------------------------- extended data

    public interface IExtendedData
    {
        bool ContainsKey(string key);
        bool TryGetValueAs<T>(string key, out T value);
        object this[string key] { get; }
    }

    public interface IExtendedDataValueSetter
    {
        /// <summary>Adds the value, or replaces the one stored under the key.</summary>
        void Add(string key, object value);
    }

    /// <summary>The string-keyed values attached to one geometry.</summary>
    internal sealed class ExtendedDataDictionary : IExtendedData, IExtendedDataValueSetter
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal IEnumerable<KeyValuePair<string, object>> Entries { get { return values; } }

        public bool ContainsKey(string key)
        {
            return values.ContainsKey(key);
        }

        public object this[string key]
        {
            get { return values[key]; }
        }

        public void Add(string key, object value)
        {
            values[key] = value;
        }

        /// <summary>
        /// False when the key is missing or the value cannot be converted to T; a value of
        /// another type is converted with Convert.ChangeType.
        /// </summary>
        public bool TryGetValueAs<T>(string key, out T value)
        {
            value = default(T);
            if (!values.TryGetValue(key, out object stored))
                return false;
            if (stored is T t)
            {
                value = t;
                return true;
            }
            if (stored == null)
                return !typeof(T).IsValueType;
            try
            {
                value = (T)Convert.ChangeType(stored, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                return false;
            }
        }
    }

    // ---------------------------------------------------------------- interfaces

    public interface IGeometry
    {
        IExtendedData ExtendedData { get; }
        IExtendedDataValueSetter ExtendedDataValueSetter { get; }
    }

    public interface IPrimitiveCurve : IGeometry
    {
        double Length();
        double LengthXY();
    }

    public interface IBoundedParametricCurve
    {
        DPoint3d PointAtFraction(double fraction);
        DPoint3d PointAtFraction(double fraction, out DVector3d tangent);
        double Length();
        double LengthXY();
    }

    public interface IPlacement
    {
        /// <summary>The origin and the frame's X and Y axes scaled by xScale and yScale.</summary>
        void GetScaledXYVectors(double xScale, double yScale, out DPoint3d origin, out DVector3d xVector, out DVector3d yVector);
    }

    public interface Coordinate : IGeometry
    {
        void GetCoordinate(out DPoint3d point);
    }

    public interface LineSegment : IPrimitiveCurve
    {
        void GetLineSegment(out DPoint3d start, out DPoint3d end);
    }

    public interface LineString : IPrimitiveCurve
    {
        int GetPointCount();
        bool TryGetPoint(int index, out DPoint3d point);
    }

    public interface Polygon : IGeometry
    {
        int PointCountNoClosure();
        int PointCountWithClosure();
        IEnumerable<DPoint3d> PointsWithClosure();
    }

    public interface CircularArc : IPrimitiveCurve
    {
        void GetCircularArc(out IPlacement placement, out double radius, out Angle start, out Angle sweep);
    }

    public interface TransitionSpiral : IPrimitiveCurve
    {
        /// <summary>The spiral kind by name; a clothoid is "clothoid".</summary>
        string GetSpiralType();
        Angle GetStartBearing();
        Angle GetEndBearing();
        double GetStartRadius();
        double GetEndRadius();
        double GetActiveStartFraction();
        double GetActiveEndFraction();
        IPlacement GetPlacement();
    }

    public interface BsplineCurve : IPrimitiveCurve
    {
        int GetControlPointCount();
        bool TryGetControlPoint(int index, out DPoint3d point);
        int GetOrder();
        bool GetClosed();
        IEnumerable<DPoint3d> ControlPoints();
        IEnumerable<double> Knots();
    }

    public interface ICurveChain : IGeometry
    {
        IEnumerable<IPrimitiveCurve> Curves();
    }

    public interface CurveChain : ICurveChain, IPrimitiveCurve
    {
    }

    public interface IndexedMesh : IGeometry
    {
        int GetCoordCount();
        bool TryGetCoord(int index, out DPoint3d point);
        int GetCoordIndexCount();
        bool TryGetCoordIndex(int index, out int coordIndex);
    }

    public interface SingleLineText : IGeometry
    {
        void GetSingleLineText(ref IPlacement placement, ref string text, ref string font, ref double width, ref double height, ref int justification);
    }

    public interface Group : IGeometry
    {
        int GetMemberCount();
        IEnumerable<IGeometry> Members();
    }

    public interface SurfacePatch : IGeometry
    {
        ICurveChain GetExteriorLoop();
        IEnumerable<ICurveChain> HoleLoops();
    }

    public interface ILineStringConstruction : LineString
    {
        void AddPoint(DPoint3d point);
    }

    public interface IPolygonConstruction : Polygon
    {
        void AddPoint(DPoint3d point);
    }

    public interface IIndexedMeshConstruction : IndexedMesh
    {
        void AddCoord(DPoint3d point);
        void AddCoordIndex(int index);
    }

    public interface ICurveChainConstruction : CurveChain
    {
        void AddCurve(IPrimitiveCurve curve);
    }

    public interface IBsplineCurveConstruction : BsplineCurve
    {
        void AddControlPoint(DPoint3d point);
        void SetClosed(bool closed);
        void SetOrder(int order);
    }

    public interface ITransitionSpiralConstruction : TransitionSpiral
    {
        void SetPlacement(IPlacement placement);
        void SetStartBearing(Angle a);
        void SetEndBearing(Angle a);
        void SetStartRadius(double r);
        void SetEndRadius(double r);
        void SetActiveStartFraction(double f);
        void SetActiveEndFraction(double f);
        void SetSpiralType(string t);
    }

    // ---------------------------------------------------------------- placement, proxy, factory

    public class PlacementZX : IPlacement
    {
        private readonly DPoint3d origin;
        private readonly DVector3d vectorZ, vectorX;

        public PlacementZX(DPoint3d origin)
            : this(origin, new DVector3d(0, 0, 1), new DVector3d(1, 0, 0))
        {
        }

        public PlacementZX(DPoint3d origin, DVector3d vectorZ, DVector3d vectorX)
        {
            this.origin = origin;
            this.vectorZ = vectorZ;
            this.vectorX = vectorX;
        }

        /// <summary>The origin and the two vectors as given to the constructor.</summary>
        public void GetOriginZX(out DPoint3d origin, out DVector3d vectorZ, out DVector3d vectorX)
        {
            origin = this.origin;
            vectorZ = this.vectorZ;
            vectorX = this.vectorX;
        }

        public void GetScaledXYVectors(double xScale, double yScale, out DPoint3d origin, out DVector3d xVector, out DVector3d yVector)
        {
            DVector3d z = Vec.Length(vectorZ) > 0 ? Vec.Unit(vectorZ) : new DVector3d(0, 0, 1);
            DVector3d x = Vec.Add(vectorX, Vec.Scale(z, -Vec.Dot(vectorX, z)));
            if (Vec.Length(x) <= 1e-12 * Vec.Length(vectorX))
            {
                // X along Z: take the world axis least aligned with Z instead.
                DVector3d w = Math.Abs(z.X) < 0.9 ? new DVector3d(1, 0, 0) : new DVector3d(0, 1, 0);
                x = Vec.Add(w, Vec.Scale(z, -Vec.Dot(w, z)));
            }
            x = Vec.Unit(x);
            origin = this.origin;
            xVector = Vec.Scale(x, xScale);
            yVector = Vec.Scale(Vec.Cross(z, x), yScale);
        }
    }

    public static class GeometryProxy
    {
        /// <summary>A parametric view of a curve geometry; null for other geometry.</summary>
        public static IBoundedParametricCurve BoundedParametricCurveProxy(IGeometry curve)
        {
            return curve as IBoundedParametricCurve;
        }
    }

    public abstract class AbstractFactory
    {
        public abstract Coordinate NewCoordinate(DPoint3d point);
        public abstract LineSegment NewLineSegment(DPoint3d start, DPoint3d end);
        public abstract ILineStringConstruction NewLineString();
        public abstract IPolygonConstruction NewPolygon();
        public abstract IIndexedMeshConstruction NewIndexedMesh();
        public abstract CircularArc NewCircularArc(PlacementZX placement, double radius, Angle start, Angle sweep);
        public abstract IBsplineCurveConstruction NewBsplineCurve();
        public abstract ITransitionSpiralConstruction NewTransitionSpiral();
        public abstract ICurveChainConstruction NewCurveChain();
        public abstract SingleLineText NewSingleLineText(PlacementZX placement, string text, string font, double xSize, double ySize, int justification);
    }

    public static class Factory
    {
        private static readonly AbstractFactory defaultFactory = new DefaultGeometryFactory();

        public static AbstractFactory DefaultFactory { get { return defaultFactory; } }
    }

    internal sealed class DefaultGeometryFactory : AbstractFactory
    {
        public override Coordinate NewCoordinate(DPoint3d point) { return new CoordinateImpl(point); }
        public override LineSegment NewLineSegment(DPoint3d start, DPoint3d end) { return new LineSegmentImpl(start, end); }
        public override ILineStringConstruction NewLineString() { return new LineStringImpl(); }
        public override IPolygonConstruction NewPolygon() { return new PolygonImpl(); }
        public override IIndexedMeshConstruction NewIndexedMesh() { return new IndexedMeshImpl(); }
        public override CircularArc NewCircularArc(PlacementZX placement, double radius, Angle start, Angle sweep) { return new CircularArcImpl(placement, radius, start, sweep); }
        public override IBsplineCurveConstruction NewBsplineCurve() { return new BsplineCurveImpl(); }
        public override ITransitionSpiralConstruction NewTransitionSpiral() { return new TransitionSpiralImpl(); }
        public override ICurveChainConstruction NewCurveChain() { return new CurveChainImpl(); }
        public override SingleLineText NewSingleLineText(PlacementZX placement, string text, string font, double xSize, double ySize, int justification) { return new SingleLineTextImpl(placement, text, font, xSize, ySize, justification); }
    }

    // ---------------------------------------------------------------- implementations

    /// <summary>Base of every geometry: holds its extended data.</summary>
    public abstract class GeometryBase : IGeometry
    {
        private readonly ExtendedDataDictionary data = new ExtendedDataDictionary();

        public IExtendedData ExtendedData { get { return data; } }
        public IExtendedDataValueSetter ExtendedDataValueSetter { get { return data; } }
        internal ExtendedDataDictionary Data { get { return data; } }
    }

    /// <summary>
    /// Base of the curves; each is its own parametric view. Lengths default to integrating the
    /// tangent's size over the fraction.
    /// </summary>
    internal abstract class CurveBase : GeometryBase, IPrimitiveCurve, IBoundedParametricCurve
    {
        private const int Intervals = 256;

        public DPoint3d PointAtFraction(double fraction)
        {
            return PointAtFraction(fraction, out DVector3d _);
        }

        public abstract DPoint3d PointAtFraction(double fraction, out DVector3d tangent);

        public virtual double Length()
        {
            return Vec.Simpson(f => { PointAtFraction(f, out DVector3d t); return Vec.Length(t); }, 0, 1, Intervals);
        }

        public virtual double LengthXY()
        {
            return Vec.Simpson(f => { PointAtFraction(f, out DVector3d t); return Vec.LengthXY(t); }, 0, 1, Intervals);
        }
    }

    internal sealed class CoordinateImpl : GeometryBase, Coordinate
    {
        internal readonly DPoint3d Point;

        internal CoordinateImpl(DPoint3d point) { Point = point; }

        public void GetCoordinate(out DPoint3d point) { point = Point; }
    }

    internal sealed class LineSegmentImpl : CurveBase, LineSegment
    {
        internal readonly DPoint3d Start, End;

        internal LineSegmentImpl(DPoint3d start, DPoint3d end)
        {
            Start = start;
            End = end;
        }

        public void GetLineSegment(out DPoint3d start, out DPoint3d end)
        {
            start = Start;
            end = End;
        }

        public override DPoint3d PointAtFraction(double fraction, out DVector3d tangent)
        {
            tangent = Vec.Sub(End, Start);
            return Vec.Lerp(Start, End, fraction);
        }

        public override double Length() { return Vec.Length(Vec.Sub(End, Start)); }
        public override double LengthXY() { return Vec.LengthXY(Vec.Sub(End, Start)); }
    }

    internal sealed class LineStringImpl : CurveBase, ILineStringConstruction
    {
        internal readonly List<DPoint3d> Points = new List<DPoint3d>();

        public void AddPoint(DPoint3d point) { Points.Add(point); }

        public int GetPointCount() { return Points.Count; }

        public bool TryGetPoint(int index, out DPoint3d point)
        {
            bool ok = index >= 0 && index < Points.Count;
            point = ok ? Points[index] : default(DPoint3d);
            return ok;
        }

        /// <summary>The fraction is a fraction of the length along the points.</summary>
        public override DPoint3d PointAtFraction(double fraction, out DVector3d tangent)
        {
            return Polyline.PointAtFraction(Points, fraction, out tangent);
        }

        public override double Length() { return Polyline.Length(Points, false); }
        public override double LengthXY() { return Polyline.Length(Points, true); }
    }

    /// <summary>Length and evaluation of a polyline by length fraction.</summary>
    internal static class Polyline
    {
        internal static double Length(IList<DPoint3d> points, bool xy)
        {
            double sum = 0;
            for (int i = 1; i < points.Count; i++)
            {
                DVector3d d = Vec.Sub(points[i], points[i - 1]);
                sum += xy ? Vec.LengthXY(d) : Vec.Length(d);
            }
            return sum;
        }

        internal static DPoint3d PointAtFraction(IList<DPoint3d> points, double fraction, out DVector3d tangent)
        {
            tangent = new DVector3d(0, 0, 0);
            if (points.Count == 0)
                return default(DPoint3d);
            double total = Length(points, false);
            if (points.Count == 1 || total == 0)
                return points[0];
            double target = fraction * total, done = 0;
            for (int i = 1; i < points.Count; i++)
            {
                DVector3d d = Vec.Sub(points[i], points[i - 1]);
                double len = Vec.Length(d);
                if (len == 0)
                    continue;
                if (target <= done + len || i == points.Count - 1)
                {
                    tangent = Vec.Scale(d, total / len);
                    return Vec.Add(points[i - 1], Vec.Scale(d, (target - done) / len));
                }
                done += len;
            }
            return points[points.Count - 1];
        }
    }

    internal sealed class PolygonImpl : GeometryBase, IPolygonConstruction
    {
        /// <summary>The points as added; a last point equal to the first is the closure.</summary>
        internal readonly List<DPoint3d> Points = new List<DPoint3d>();

        public void AddPoint(DPoint3d point) { Points.Add(point); }

        private bool HasClosure()
        {
            return Points.Count > 1 && Points[0].Equals(Points[Points.Count - 1]);
        }

        public int PointCountNoClosure()
        {
            return HasClosure() ? Points.Count - 1 : Points.Count;
        }

        public int PointCountWithClosure()
        {
            return Points.Count == 0 || HasClosure() ? Points.Count : Points.Count + 1;
        }

        public IEnumerable<DPoint3d> PointsWithClosure()
        {
            var list = new List<DPoint3d>(Points);
            if (list.Count > 0 && !HasClosure())
                list.Add(list[0]);
            return list;
        }
    }

    internal sealed class CircularArcImpl : CurveBase, CircularArc
    {
        internal readonly PlacementZX Placement;
        internal readonly double Radius;
        internal readonly Angle Start, Sweep;

        internal CircularArcImpl(PlacementZX placement, double radius, Angle start, Angle sweep)
        {
            Placement = placement;
            Radius = radius;
            Start = start;
            Sweep = sweep;
        }

        public void GetCircularArc(out IPlacement placement, out double radius, out Angle start, out Angle sweep)
        {
            placement = Placement;
            radius = Radius;
            start = Start;
            sweep = Sweep;
        }

        /// <summary>The fraction runs from the start angle through the sweep.</summary>
        public override DPoint3d PointAtFraction(double fraction, out DVector3d tangent)
        {
            Placement.GetScaledXYVectors(Radius, Radius, out DPoint3d o, out DVector3d x, out DVector3d y);
            double a = Start.Radians + fraction * Sweep.Radians, c = Math.Cos(a), s = Math.Sin(a);
            tangent = Vec.Scale(Vec.Add(Vec.Scale(x, -s), Vec.Scale(y, c)), Sweep.Radians);
            return Vec.Add(o, Vec.Add(Vec.Scale(x, c), Vec.Scale(y, s)));
        }

        public override double Length() { return Math.Abs(Radius * Sweep.Radians); }
    }

    internal sealed class TransitionSpiralImpl : CurveBase, ITransitionSpiralConstruction
    {
        private const int Intervals = 128;

        internal IPlacement Placement = new PlacementZX(new DPoint3d(0, 0, 0));
        internal Angle StartBearing, EndBearing;
        internal double StartRadius, EndRadius;
        internal double ActiveStartFraction, ActiveEndFraction = 1;
        internal string SpiralType = "clothoid";

        public void SetPlacement(IPlacement placement) { Placement = placement; }
        public void SetStartBearing(Angle a) { StartBearing = a; }
        public void SetEndBearing(Angle a) { EndBearing = a; }
        public void SetStartRadius(double r) { StartRadius = r; }
        public void SetEndRadius(double r) { EndRadius = r; }
        public void SetActiveStartFraction(double f) { ActiveStartFraction = f; }
        public void SetActiveEndFraction(double f) { ActiveEndFraction = f; }
        public void SetSpiralType(string t) { SpiralType = t; }

        public string GetSpiralType() { return SpiralType; }
        public Angle GetStartBearing() { return StartBearing; }
        public Angle GetEndBearing() { return EndBearing; }
        public double GetStartRadius() { return StartRadius; }
        public double GetEndRadius() { return EndRadius; }
        public double GetActiveStartFraction() { return ActiveStartFraction; }
        public double GetActiveEndFraction() { return ActiveEndFraction; }
        public IPlacement GetPlacement() { return Placement; }

        /// <summary>The turn from start to end bearing, the shorter way round.</summary>
        private double Turn()
        {
            double d = Math.IEEERemainder(EndBearing.Radians - StartBearing.Radians, 2 * Math.PI);
            return d == -Math.PI ? Math.PI : d;
        }

        private static double Curvature(double radius)
        {
            return radius == 0 ? 0 : 1 / Math.Abs(radius);
        }

        /// <summary>Length of the whole spiral: the turn is the mean curvature times the length.</summary>
        private double FullLength()
        {
            double k = Curvature(StartRadius) + Curvature(EndRadius);
            return k == 0 ? 0 : 2 * Math.Abs(Turn()) / k;
        }

        /// <summary>Bearing at distance s along the whole spiral of length L.</summary>
        private double Bearing(double s, double L)
        {
            double sign = Math.Sign(Turn()), k0 = sign * Curvature(StartRadius), k1 = sign * Curvature(EndRadius);
            return StartBearing.Radians + k0 * s + (k1 - k0) * s * s / (2 * L);
        }

        public override DPoint3d PointAtFraction(double fraction, out DVector3d tangent)
        {
            Placement.GetScaledXYVectors(1, 1, out DPoint3d o, out DVector3d x, out DVector3d y);
            double L = FullLength(), active = (ActiveEndFraction - ActiveStartFraction) * L;
            double s = (ActiveStartFraction + fraction * (ActiveEndFraction - ActiveStartFraction)) * L;
            double u = 0, v = 0;
            if (L > 0 && s != 0)
            {
                u = Vec.Simpson(t => Math.Cos(Bearing(t, L)), 0, s, Intervals);
                v = Vec.Simpson(t => Math.Sin(Bearing(t, L)), 0, s, Intervals);
            }
            double b = L > 0 ? Bearing(s, L) : StartBearing.Radians;
            tangent = Vec.Scale(Vec.Add(Vec.Scale(x, Math.Cos(b)), Vec.Scale(y, Math.Sin(b))), active);
            return Vec.Add(o, Vec.Add(Vec.Scale(x, u), Vec.Scale(y, v)));
        }

        /// <summary>Length of the active part.</summary>
        public override double Length()
        {
            return Math.Abs(ActiveEndFraction - ActiveStartFraction) * FullLength();
        }
    }

    internal sealed class BsplineCurveImpl : CurveBase, IBsplineCurveConstruction
    {
        internal readonly List<DPoint3d> Poles = new List<DPoint3d>();
        internal int Order = 2;
        internal bool Closed;

        public void AddControlPoint(DPoint3d point) { Poles.Add(point); }
        public void SetClosed(bool closed) { Closed = closed; }
        public void SetOrder(int order) { Order = order; }

        public int GetControlPointCount() { return Poles.Count; }

        public bool TryGetControlPoint(int index, out DPoint3d point)
        {
            bool ok = index >= 0 && index < Poles.Count;
            point = ok ? Poles[index] : default(DPoint3d);
            return ok;
        }

        public int GetOrder() { return Order; }
        public bool GetClosed() { return Closed; }
        public IEnumerable<DPoint3d> ControlPoints() { return Poles.ToList(); }
        public IEnumerable<double> Knots() { return KnotVector(); }

        /// <summary>The order used: at most the number of poles.</summary>
        private int K { get { return Math.Max(1, Math.Min(Order, Poles.Count)); } }

        /// <summary>Poles, with the first order-1 repeated at the end when closed.</summary>
        private List<DPoint3d> EvaluationPoles()
        {
            var p = Poles.ToList();
            if (Closed)
                p.AddRange(Poles.Take(K - 1));
            return p;
        }

        /// <summary>
        /// Uniform knots: clamped on [0, 1] when open (order knots at each end), periodic with
        /// unit spacing when closed.
        /// </summary>
        private List<double> KnotVector()
        {
            int k = K, n = EvaluationPoles().Count;
            var t = new List<double>();
            if (Closed)
            {
                for (int i = 0; i < n + k; i++)
                    t.Add(i);
                return t;
            }
            int spans = n - k + 1;
            for (int i = 0; i < n + k; i++)
                t.Add(i < k ? 0 : i >= n ? 1 : (double)(i - k + 1) / spans);
            return t;
        }

        public override DPoint3d PointAtFraction(double fraction, out DVector3d tangent)
        {
            tangent = new DVector3d(0, 0, 0);
            List<DPoint3d> p = EvaluationPoles();
            if (p.Count == 0)
                return default(DPoint3d);
            int k = K;
            List<double> t = KnotVector();
            double a = t[k - 1], b = t[p.Count], u = a + fraction * (b - a);
            if (k > 1)
            {
                // Derivative: a B-spline of order k-1 on the inner knots with difference poles.
                var d = new List<DPoint3d>();
                for (int i = 0; i + 1 < p.Count; i++)
                {
                    double w = (k - 1) / (t[i + k] - t[i + 1]) * (b - a);
                    DVector3d dv = Vec.Scale(Vec.Sub(p[i + 1], p[i]), w);
                    d.Add(new DPoint3d(dv.X, dv.Y, dv.Z));
                }
                DPoint3d dp = DeBoor(d, t.GetRange(1, t.Count - 2), k - 1, u);
                tangent = new DVector3d(dp.x, dp.y, dp.z);
            }
            return DeBoor(p, t, k, u);
        }

        /// <summary>de Boor's algorithm: the point at u of the order-k spline with poles p and knots t.</summary>
        private static DPoint3d DeBoor(List<DPoint3d> p, List<double> t, int k, double u)
        {
            int n = p.Count, span = k - 1;
            while (span < n - 1 && u >= t[span + 1])
                span++;
            var d = new DPoint3d[k];
            for (int j = 0; j < k; j++)
                d[j] = p[span - k + 1 + j];
            for (int r = 1; r < k; r++)
            {
                for (int j = k - 1; j >= r; j--)
                {
                    int i = span - k + 1 + j;
                    double den = t[i + k - r] - t[i];
                    double alpha = den == 0 ? 0 : (u - t[i]) / den;
                    d[j] = Vec.Lerp(d[j - 1], d[j], alpha);
                }
            }
            return d[k - 1];
        }
    }

    internal sealed class CurveChainImpl : CurveBase, ICurveChainConstruction
    {
        internal readonly List<IPrimitiveCurve> Members = new List<IPrimitiveCurve>();

        public void AddCurve(IPrimitiveCurve curve) { Members.Add(curve); }

        public IEnumerable<IPrimitiveCurve> Curves() { return Members.ToList(); }

        /// <summary>The fraction is a fraction of the chain's length.</summary>
        public override DPoint3d PointAtFraction(double fraction, out DVector3d tangent)
        {
            tangent = new DVector3d(0, 0, 0);
            if (Members.Count == 0)
                return default(DPoint3d);
            double total = Length(), target = fraction * total, done = 0;
            for (int i = 0; i < Members.Count; i++)
            {
                double len = Members[i].Length();
                if (target <= done + len || i == Members.Count - 1)
                {
                    var curve = (IBoundedParametricCurve)Members[i];
                    DPoint3d p = curve.PointAtFraction(len > 0 ? (target - done) / len : 0, out tangent);
                    if (len > 0)
                        tangent = Vec.Scale(tangent, total / len);
                    return p;
                }
                done += len;
            }
            return default(DPoint3d);
        }

        public override double Length() { return Members.Sum(c => c.Length()); }
        public override double LengthXY() { return Members.Sum(c => c.LengthXY()); }
    }

    internal sealed class IndexedMeshImpl : GeometryBase, IIndexedMeshConstruction
    {
        internal readonly List<DPoint3d> Coords = new List<DPoint3d>();
        /// <summary>1-based coordinate indices; 0 ends a face.</summary>
        internal readonly List<int> CoordIndices = new List<int>();

        public void AddCoord(DPoint3d point) { Coords.Add(point); }
        public void AddCoordIndex(int index) { CoordIndices.Add(index); }

        public int GetCoordCount() { return Coords.Count; }
        public int GetCoordIndexCount() { return CoordIndices.Count; }

        public bool TryGetCoord(int index, out DPoint3d point)
        {
            bool ok = index >= 0 && index < Coords.Count;
            point = ok ? Coords[index] : default(DPoint3d);
            return ok;
        }

        public bool TryGetCoordIndex(int index, out int coordIndex)
        {
            bool ok = index >= 0 && index < CoordIndices.Count;
            coordIndex = ok ? CoordIndices[index] : 0;
            return ok;
        }
    }

    internal sealed class SingleLineTextImpl : GeometryBase, SingleLineText
    {
        internal readonly IPlacement Placement;
        internal readonly string Text, Font;
        internal readonly double Width, Height;
        internal readonly int Justification;

        internal SingleLineTextImpl(IPlacement placement, string text, string font, double width, double height, int justification)
        {
            Placement = placement;
            Text = text;
            Font = font;
            Width = width;
            Height = height;
            Justification = justification;
        }

        public void GetSingleLineText(ref IPlacement placement, ref string text, ref string font, ref double width, ref double height, ref int justification)
        {
            placement = Placement;
            text = Text;
            font = Font;
            width = Width;
            height = Height;
            justification = Justification;
        }
    }

    /// <summary>A group of geometries (no factory method creates one).</summary>
    public sealed class GroupImpl : GeometryBase, Group
    {
        private readonly List<IGeometry> members;

        public GroupImpl(IEnumerable<IGeometry> members)
        {
            this.members = members.ToList();
        }

        public int GetMemberCount() { return members.Count; }
        public IEnumerable<IGeometry> Members() { return members.ToList(); }
    }

    /// <summary>A planar patch bounded by an exterior loop with holes (no factory method creates one).</summary>
    public sealed class SurfacePatchImpl : GeometryBase, SurfacePatch
    {
        private readonly ICurveChain exterior;
        private readonly List<ICurveChain> holes;

        public SurfacePatchImpl(ICurveChain exterior, IEnumerable<ICurveChain> holes)
        {
            this.exterior = exterior;
            this.holes = holes.ToList();
        }

        public ICurveChain GetExteriorLoop() { return exterior; }
        public IEnumerable<ICurveChain> HoleLoops() { return holes.ToList(); }
    }
}
