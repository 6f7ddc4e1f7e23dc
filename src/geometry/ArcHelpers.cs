/*
 * Reads a library circular arc into the program's arc types, CurveArc or its own CircularArc, with
 * one overload of each step per type. FillArc drives the work. It copies a 'level' string from the
 * arc's extended data, then calls ReadArcPlacement for the radius, center and axes and rejects a
 * near-zero radius. Next it re-reads the start and sweep angles and flips them when the normal
 * points down. Last, it samples both ends through a bounded curve proxy with GetSta and measures
 * them around the center with GetSweepAngel. Lengths and points pass through Item's metric-to-UOR
 * conversion, so the center and end points it compares are in the same units.
 */
using Bentley.Geometry;
using Bentley.Geometry.Common;
using geometry;
using System;

namespace geometry
{
    public struct ArcHelpers
    {
        /// <summary>
        /// Samples the curve at fraction 0 when isStart is set, or 1 otherwise. Returns the XY
        /// direction in degrees of the vector PointAtFraction gives back, paired with the point
        /// converted to UOR. AngleXY ignores Z, so a vector (1, 1, 5) gives 45.
        /// </summary>
        public static Tuple<double, DPoint3d> GetSta<T>(T proxy, bool isStart) where T : IBoundedParametricCurve
        {
            double fraction;
            DPoint3d point;
            Angle angle;
            DVector3d vec = new DVector3d(0, 0, 0);
            if (isStart) fraction = 0;
            else fraction = 1;
            point = proxy.PointAtFraction(fraction, out vec);
            Item.UpdateMetricToUor(ref point);
            vec.NormalizeInPlace();
            angle = vec.AngleXY;
            return new Tuple<double, DPoint3d>(angle.Degrees, point);
        }

        /// <summary>
        /// Builds unit vectors from the center to each end. Returns, in degrees, the angle between
        /// them from AngleTo, then the XY direction of the start vector and of the end vector. The
        /// center and ends must share units; FillArc passes cls.Origin and GetSta's points, both in
        /// UOR. Example: center (0,0), start (10,0) and end (0,10) give (90, 0, 90).
        /// </summary>
        public static Tuple<double, double, double> GetSweepAngel(ref DPoint3d center, ref DPoint3d sta_start, ref DPoint3d sta_end)
        {
            Angle sweep, angleS, angleE;
            DVector3d v1 = new DVector3d(ref center, ref sta_start); v1.NormalizeInPlace();
            DVector3d v2 = new DVector3d(ref center, ref sta_end); v2.NormalizeInPlace();
            angleE = v2.AngleXY;
            angleS = v1.AngleXY;
            sweep = v1.AngleTo(ref v2);
            return new Tuple<double, double, double>(sweep.Degrees, angleS.Degrees, angleE.Degrees);
        }
        /// <summary>
        /// Reads the radius and, for a PlacementZX placement, the center, normal and X axis into
        /// cls. The radius and center are converted to UOR, and both axes are stored as unit
        /// vectors. Any other placement leaves Origin, VecZ, VecX and IsNormalZ as they were.
        /// Returns the sweep in degrees as the library reports it, before any flip for a downward
        /// normal; FillArc keeps it as signedSweep.
        /// </summary>
        public static double ReadArcPlacement(Bentley.Geometry.Common.CircularArc arc, CurveArc cls)
        {
            DVector3d vecN;
            DVector3d vecX;
            DPoint3d center;
            double radius;
            IPlacement placement = null;
            PlacementZX zx;
            DVector3d n, v;
            Angle sweep, start;
            sweep = new Angle();
            start = new Angle();
            arc.GetCircularArc(out placement, out radius, out start, out sweep);
            cls.Radius = Item.MetricToUor(radius);
            zx = placement as PlacementZX;
            if (zx != null)
            {
                center = new DPoint3d(0, 0, 0);
                vecN = new DVector3d(0, 0, 0);
                vecX = new DVector3d(0, 0, 0);
                zx.GetOriginZX(out center, out vecN, out vecX);
                vecX.NormalizeInPlace();
                vecN.NormalizeInPlace();
                cls.Origin = Item.MetricToUor(center);
                cls.VecZ = vecN;
                cls.VecX = vecX;
                n = new DVector3d(0, 0, 1.0);
                v = cls.VecX;
                // IsNormalZ is true when the X axis lies along global Z in either sense, which
                // puts the arc in a vertical plane; toVerArc uses it to choose how Origin is
                // rebuilt.
                cls.IsNormalZ = v.IsParallelOrOppositeTo(ref n);
            }
            return sweep.Degrees;
        }
        /// <summary>
        /// Same steps as the CurveArc overload, for the program's own CircularArc type.
        /// </summary>
        public static double ReadArcPlacement(Bentley.Geometry.Common.CircularArc arc, CircularArc cls)
        {
            DVector3d vecN;
            DVector3d vecX;
            DPoint3d center;
            double radius;
            IPlacement placement = null;
            PlacementZX zx;
            DVector3d n, v;
            Angle sweep, start;
            sweep = new Angle();
            start = new Angle();
            arc.GetCircularArc(out placement, out radius, out start, out sweep);
            cls.Radius = Item.MetricToUor(radius);
            zx = placement as PlacementZX;
            if (zx != null)
            {
                center = new DPoint3d(0, 0, 0);
                vecN = new DVector3d(0, 0, 0);
                vecX = new DVector3d(0, 0, 0);
                zx.GetOriginZX(out center, out vecN, out vecX);
                vecX.NormalizeInPlace();
                vecN.NormalizeInPlace();
                cls.Origin = Item.MetricToUor(center);
                cls.VecZ = vecN;
                cls.VecX = vecX;
                n = new DVector3d(0, 0, 1.0);
                v = cls.VecX;
                cls.IsNormalZ = v.IsParallelOrOppositeTo(ref n);
            }
            return sweep.Degrees;
        }
        /// <summary>
        /// Fills cls from a library arc. Returns null for a null arc, a radius within 1e-12 of
        /// zero, a missing proxy, or a length rejected by Module1.isDefinedValue.
        /// </summary>
        public static CurveArc FillArc(Bentley.Geometry.Common.CircularArc arc, CurveArc cls)
        {
            Tuple<double, double, double> sw;
            IBoundedParametricCurve proxy;
            Tuple<double, DPoint3d> sta_start;
            Tuple<double, DPoint3d> sta_end;
            PlacementZX zx;
            string val;
            if (arc == null) return null;

            double signedSweep;

            // A 'level' entry in the extended data becomes a fresh BaseSymb on cls, replacing any
            // symbology it had. This runs before the checks below, so a null return can still
            // leave cls carrying it.
            if (arc.ExtendedData != null && symb.ExtendedData.ContainsKey(arc, "level"))
            {
                val = symb.ExtendedData.getString(arc, "level");
                cls.Symbology = new symb.BaseSymb();
                cls.Symbology.Level = new symb.Level(val, UInt32.MaxValue);
            }
            // Must come first: it sets Radius, which is checked next, and Origin, which
            // GetSweepAngel measures against further down.
            signedSweep = ReadArcPlacement(arc, cls);
            if (cls.Radius > -1e-12 && cls.Radius < 1e-12) return null;

            IPlacement placement = null;
            Angle sweep, start;
            sweep = new Angle();
            start = new Angle();
            double radius;
            // Read again because ReadArcPlacement returns only the sweep; these copies of sweep
            // and start are the ones flipped below and stored.
            arc.GetCircularArc(out placement, out radius, out start, out sweep);
            zx = placement as PlacementZX;
            if (zx != null)
            {
                DPoint3d center;
                DVector3d vecN, vecX;

                center = new DPoint3d(0, 0, 0);
                vecN = new DVector3d(0, 0, 0);
                vecX = new DVector3d(0, 0, 0);
                zx.GetOriginZX(out center, out vecN, out vecX);
                // Any normal pointing down counts, not only an exact -1.
                if (vecN.Z < 0)
                {
                    sweep *= -1.0;
                    start *= -1.0;
                }
            }
            proxy = Bentley.Geometry.Common.GeometryProxy.BoundedParametricCurveProxy(arc);
            if(proxy==null || Module1.isDefinedValue(proxy.Length())==false) { return null; }
            sta_start = ArcHelpers.GetSta<IBoundedParametricCurve>(proxy, true);
            sta_end = ArcHelpers.GetSta<IBoundedParametricCurve>(proxy, false);
            DPoint3d point;
            DPoint3d sta_s = sta_start.Item2;
            DPoint3d sta_e = sta_end.Item2;
            point = cls.Origin;
            sw = ArcHelpers.GetSweepAngel(ref point, ref sta_s, ref sta_e);

            cls.Length = Item.MetricToUor(arc.LengthXY());
            // IsTurn is false only when both the library sweep and the measured angle are
            // positive. For example, signedSweep 45 with sw.Item1 45 gives false, while
            // signedSweep -45, or a zero angle, gives true.
            cls.IsTurn = !(signedSweep > 0 && sw.Item1 > 0);
            // The signed sweep in the upward-normal convention; for example, 45° under a downward
            // normal gives Delta = -45.
            cls.Delta = sweep.Degrees;
            // StaStart and StaEnd receive GetSta's first item, the XY direction at each end in
            // degrees.
            cls.StaStart = sta_start.Item1;
            cls.StaEnd = sta_end.Item1;
            cls.DirStart = sw.Item2;
            cls.DirEnd = sw.Item3;
            cls.StartPoint = sta_start.Item2;
            cls.EndPoint = sta_end.Item2;

            // These assignments set the directions that remain on cls: the start angle, and start
            // plus sweep, both after the flip above. For example, start 30 and sweep 45 under a
            // downward normal give DirStart -30 and DirEnd -75.
            cls.DirStart = start.Degrees;
            cls.DirEnd = sweep.Degrees +start.Degrees;

            return cls;
        }
        /// <summary>
        /// Same steps as the CurveArc overload above, filling the program's CircularArc instead.
        /// </summary>
        public static CircularArc FillArc(Bentley.Geometry.Common.CircularArc arc, CircularArc cls)
        {
            Tuple<double, double, double> sw;
            IBoundedParametricCurve proxy;
            Tuple<double, DPoint3d> sta_start;
            Tuple<double, DPoint3d> sta_end;
            PlacementZX zx;
            string val;
            if (arc == null) return null;

            double signedSweep;

            if (arc.ExtendedData != null && symb.ExtendedData.ContainsKey(arc, "level"))
            {
                val = symb.ExtendedData.getString(arc, "level");
                cls.Symbology = new symb.BaseSymb();
                cls.Symbology.Level = new symb.Level(val, UInt32.MaxValue);
            }

            signedSweep = ArcHelpers.ReadArcPlacement(arc, cls);

            if (cls.Radius > -1e-12 && cls.Radius < 1e-12) return null;

            IPlacement placement = null;
            Angle sweep, start;
            sweep = new Angle();
            start = new Angle();
            double radius;
            arc.GetCircularArc(out placement, out radius, out start, out sweep);
            zx = placement as PlacementZX;
            if (zx != null)
            {
                DPoint3d center;
                DVector3d vecN, vecX;

                center = new DPoint3d(0, 0, 0);
                vecN = new DVector3d(0, 0, 0);
                vecX = new DVector3d(0, 0, 0);
                zx.GetOriginZX(out center, out vecN, out vecX);
                // Any normal pointing down; see the matching branch in the CurveArc overload.
                if (vecN.Z < 0)
                {
                    sweep *= -1.0;
                    start *= -1.0;
                }
            }
            proxy = Bentley.Geometry.Common.GeometryProxy.BoundedParametricCurveProxy(arc);
            if (proxy == null || Module1.isDefinedValue(proxy.Length()) == false) return null;
            sta_start = ArcHelpers.GetSta<IBoundedParametricCurve>(proxy, true);
            sta_end = ArcHelpers.GetSta<IBoundedParametricCurve>(proxy, false);
            DPoint3d point;
            DPoint3d sta_s = sta_start.Item2;
            DPoint3d sta_e = sta_end.Item2;
            point = cls.Origin;
            sw = GetSweepAngel(ref point, ref sta_s, ref sta_e);

            cls.Length = Item.MetricToUor(arc.LengthXY());
            cls.IsTurn = !(signedSweep > 0 && sw.Item1 > 0);
            cls.Delta = sweep.Degrees;
            cls.StaStart = sta_start.Item1;
            cls.StaEnd = sta_end.Item1;
            cls.DirStart = sw.Item2;
            cls.DirEnd = sw.Item3;
            cls.StartPoint = sta_start.Item2;
            cls.EndPoint = sta_end.Item2;

            cls.DirStart = start.Degrees;
            cls.DirEnd =  sweep.Degrees +start.Degrees;

            return cls;
        }
    }
}
