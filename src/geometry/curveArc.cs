/*
 * Stores one circular arc with its placement, radius and angles, plus the alignment values derived
 * from it, and converts it both ways. toHorArc fills it through ArcHelpers.FillArc, toVerArc reads
 * a profile arc and reorders its coordinates, and toArc builds one from station and height.
 * createCurve turns it back into a library arc, while createDexCurve and createVerDexArc write
 * exchange records from the stored fields. createCurve uses StartAngle and SweepAngle, which toArc
 * and toVerArc set.
 */
using Bentley.Geometry;
using Bentley.Geometry.Common;
using System;
using wrapper;

namespace geometry
{
    public sealed class CurveArc : Item, CurveItem
    {
        #region Fields
        private double radius_;
        private Angle start_angle_;
        private Angle sweep_angle_;
        private DPoint3d origin_;
        private DPoint3d start_;
        private DPoint3d end_;
        private DVector3d vecZ_;
        private DVector3d vecX_;
        private double length_;
        private double staStart_;
        private double staEnd_;
        private double dirStart_;
        private double dirEnd_;
        private bool isTurn_;
        private bool isNormalZ_;
        private double delta_;
        #endregion
        #region Properties
        /// <summary>
        /// Signed sweep in degrees, seen from above: negative when the arc runs clockwise.
        /// </summary>
        public double Delta
        {
            get { return delta_; }
            set { delta_ = value; }
        }
        public double Length
        {
            get { return length_; }
            set { length_ = value; }
        }
        public double DirStart
        {
            get { return dirStart_; }
            set { dirStart_ = value; }
        }
        public double DirEnd
        {
            get { return dirEnd_; }
            set { dirEnd_ = value; }
        }
        public double StaStart
        {
            get { return staStart_; }
            set { staStart_ = value; }
        }
        public double StaEnd
        {
            get { return staEnd_; }
            set { staEnd_ = value; }
        }
        public DPoint3d Origin
        {
            get { return origin_; }
            set { origin_ = value; }
        }
        public bool IsTurn
        {
            get { return isTurn_; }
            set { isTurn_ = value; }
        }
        public bool IsNormalZ
        {
            get { return isNormalZ_; }
            set { isNormalZ_ = value; }
        }
        public DPoint3d StartPoint
        {
            get { return start_; }
            set { start_ = value; }
        }
        public DPoint3d EndPoint
        {
            get { return end_; }
            set { end_ = value; }
        }
        public DVector3d VecZ
        {
            get { return vecZ_; }
            set { vecZ_ = value; }
        }
        public DVector3d VecX
        {
            get { return vecX_; }
            set { vecX_ = value; }
        }
        public double Radius { get { return this.radius_; } set { this.radius_ = value; } }
        public Angle StartAngle { get { return this.start_angle_; } set { this.start_angle_ = value; } }
        public Angle SweepAngle { get { return this.sweep_angle_; } set { this.sweep_angle_ = value; } }
        #endregion

        /// <summary>
        /// Rebuilds a library arc from the stored placement, radius and angles; the values go to
        /// the factory unchanged.
        /// </summary>
        public IPrimitiveCurve createCurve(AbstractFactory factory)
        {
            IPrimitiveCurve retVal;
            PlacementZX zx = new PlacementZX(origin_, vecZ_, vecX_);

            retVal = factory.NewCircularArc(zx, radius_, start_angle_, sweep_angle_);
            GC.KeepAlive(this);
            return retVal;
        }
        public string getLayerName()
        {
            string retVal;
            if (this.Symbology!=null &&this.Symbology.Level!=null)
             {   retVal= this.Symbology.Level.Name;
                GC.KeepAlive(this);
                return retVal;
            }
            GC.KeepAlive(this);
            return null;
        }
        /// <summary>
        /// Horizontal curve of the exchange data with the arc's points and values.
        /// </summary>
        public unsafe tps.ie.DexCurve* createDexCurve()
        {
            // Writes the start, end and center points by X and Y only, then each stored value
            // tagged by its data type, then the turn flag; Z is not exported.
            tps.ie.DexCurve* c = Module1.zm((tps.ie.DexCurve*)Module1.zo((ulong)sizeof(tps.ie.DexCurve)));
            Module1.zl(c, tps.ie.DexCurve.ECurvePositionType.Start, start_.X, start_.Y, null);
            Module1.zl(c, tps.ie.DexCurve.ECurvePositionType.End, end_.X, end_.Y, null);
            Module1.zl(c, tps.ie.DexCurve.ECurvePositionType.Center, origin_.X, origin_.Y, null);
            Module1.zj(c, tps.ie.DexCurve.ECurveDataType.Radius, radius_);
            Module1.zj(c, tps.ie.DexCurve.ECurveDataType.Length, length_);
            Module1.zj(c, tps.ie.DexCurve.ECurveDataType.Delta, delta_);
            Module1.zj(c, tps.ie.DexCurve.ECurveDataType.DirStart, dirStart_);
            Module1.zj(c, tps.ie.DexCurve.ECurveDataType.DirEnd, dirEnd_);
            Module1.zj(c, tps.ie.DexCurve.ECurveDataType.StaStart, staStart_);
            Module1.zj(c, tps.ie.DexCurve.ECurveDataType.StaEnd, staEnd_);
            Module1.zk(c, isTurn_);
            return c;
        }
        /// <summary>
        /// Arc long section of this radius where the grades before and after the arc meet (the
        /// vertical intersection point it rounds).
        /// </summary>
        public unsafe tps.ie.DexLongSection* createVerDexArc(CurveLine before, CurveLine after)
        {
            // Each grade is rise over run of its line; a line whose start and end X are equal
            // divides by zero.
            double g0 = (before.End.Y - before.Start.Y) / (before.End.X - before.Start.X);
            double g1 = (after.End.Y - after.Start.Y) / (after.End.X - after.Start.X);
            // Station is the X where the two grade lines cross, from before.End.Y + g0·(x −
            // before.End.X) = after.Start.Y + g1·(x − after.Start.X). Example: before
            // (0,0)-(100,2) gives g0 0.02 and after (200,4)-(300,2) gives g1 -0.02, so station =
            // (4 − 2 + 2 + 4) / 0.04 = 200 and height = 2 + 0.02·100 = 4. Equal grades make g0 −
            // g1 zero and the station infinite or NaN.
            double station = (after.Start.Y - before.End.Y + g0 * before.End.X - g1 * after.Start.X) / (g0 - g1);
            tps.ie.DexLongSection* ls = Module1.zt((tps.ie.DexLongSection*)Module1.zv((ulong)sizeof(tps.ie.DexLongSection)), tps.ie.DexLongSection.ELSType.Arc);
            Module1.zs(ls, tps.ie.DexLongSection.ELSDataType.Station, station);
            Module1.zs(ls, tps.ie.DexLongSection.ELSDataType.Height, before.End.Y + g0 * (station - before.End.X));
            Module1.zs(ls, tps.ie.DexLongSection.ELSDataType.Radius, radius_);
            return ls;
        }
        /// <summary>
        /// Builds an arc centered at (Sc, Hc) in the XY plane (station, height), normal (0,0,1).
        /// Start and sweep are in radians, and the X vector has length equal to radius rather
        /// than unit length.
        /// </summary>
        public static CurveArc toArc(double radius, double Sc, double Hc, double start, double sweep)
        {
            CurveArc retVal;
            retVal = new CurveArc();

            retVal.radius_ = radius;
            retVal.origin_ = new DPoint3d(Sc, Hc, 0);
            retVal.vecZ_ = new DVector3d(0, 0, 1);
            retVal.vecX_ = new DVector3d(radius, 0, 0);
            retVal.start_angle_ = Angle.FromRadians(start);
            retVal.sweep_angle_ = Angle.FromRadians(sweep);
            return retVal;
        }

        /// <summary>
        /// Null when FillArc rejects the arc.
        /// </summary>
        public static CurveArc toHorArc(Bentley.Geometry.Common.CircularArc arc)
        {
            return ArcHelpers.FillArc(arc, new CurveArc());
        }

        /// <summary>
        /// Reads a profile arc. Like FillArc, it measures both ends, but it stores the points with
        /// their coordinates reordered and keeps the library's start and sweep without the
        /// downward-normal flip.
        /// </summary>
        public static CurveArc toVerArc(Bentley.Geometry.Common.CircularArc arc)
        {

            Tuple<double, double, double> sw;
            IBoundedParametricCurve proxy;
            Tuple<double, DPoint3d> sta_start, sta_end;

            PlacementZX zx;
            if (arc == null) return null;

            CurveArc cls = new CurveArc();
            // Sets Radius, Origin, unit VecZ and VecX, and IsNormalZ before the radius test.
            double signedSweep = ArcHelpers.ReadArcPlacement(arc, cls);
            if (cls.radius_ > -1e-12 && cls.radius_ < 1e-12) return null;

            #region calculat angle
            IPlacement placement = null;
            Angle sweep = new Angle(),  start = new Angle();
            double radius;
            DPoint3d point = new DPoint3d(0, 0, 0);
            arc.GetCircularArc(out placement, out radius, out start, out sweep);
            zx = placement as PlacementZX;
            if (zx != null)
            {
                // Overwrites vecZ_ and vecX_ straight from the placement, without the normalizing
                // ReadArcPlacement applied. The center is kept in point as the library gives it,
                // without unit conversion.
                zx.GetOriginZX(out point, out cls.vecZ_, out cls.vecX_);
            }
            proxy = Bentley.Geometry.Common.GeometryProxy.BoundedParametricCurveProxy(arc);
            if (proxy == null || Module1.isDefinedValue(proxy.Length()) == false) return null;
            sta_start = ArcHelpers.GetSta<IBoundedParametricCurve>(proxy, true);
            sta_end = ArcHelpers.GetSta<IBoundedParametricCurve>(proxy, false);
            DPoint3d sta_s = sta_start.Item2;
            DPoint3d sta_e = sta_end.Item2;
            DPoint3d op = cls.origin_;
            // Measured with the coordinates still in their original order, before the reordering
            // below.
            sw = ArcHelpers.GetSweepAngel(ref op, ref sta_s, ref sta_e);
           
            // Length is taken from the proxy without the UOR conversion FillArc applies.
            cls.length_ = proxy.Length();
            cls.isTurn_ = !(signedSweep > 0 && sw.Item1 > 0);
            // Delta is the angle between the end vectors from GetSweepAngel, not the library
            // sweep.
            cls.delta_ = sw.Item1;
            cls.staStart_ = sta_start.Item1;
            cls.staEnd_ = sta_end.Item1;
            cls.dirStart_ = sw.Item2;
            cls.dirEnd_ = sw.Item3;
            DPoint3d startPt = sta_start.Item2;
            // Each end is reordered to (Y, Z, X): a point (10, 20, 30) is stored as (20, 30, 10).
            cls.start_ = new DPoint3d(startPt.Y, startPt.Z, startPt.X);
            DPoint3d endPt = sta_end.Item2;
            cls.end_ = new DPoint3d(endPt.Y, endPt.Z, endPt.X);
            // isNormalZ_ can only be true when the placement was a PlacementZX, so point always
            // holds the center in the else branch.
            if (cls.isNormalZ_ == false)
            {
                DPoint3d originPt = cls.origin_;
                // Origin was converted to UOR by ReadArcPlacement and is reordered like the ends.
                cls.origin_ = new DPoint3d(originPt.Y, originPt.Z, originPt.X);
            }
            else
            {
                cls.origin_ = point;
            }

            #endregion

            // Stored unflipped, so createCurve rebuilds the arc with the library's own angles.
            cls.sweep_angle_ = sweep;
            cls.start_angle_ = start;
            return cls;
        }
    }
}
