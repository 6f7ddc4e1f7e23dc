using Bentley.Geometry;
using Bentley.Geometry.Common;
using System;
using wrapper;

namespace geometry
{
    /// <summary>
    /// Horizontal or vertical circular arc item. Its origin, radius and points are stored in UOR,
    /// and its angles are kept both as Angle values and as degrees.
    /// </summary>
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
        /// Rebuilds a library arc from the stored placement. VecZ is the normal and VecX is the
        /// reference axis, so the argument order must match ReadArcPlacement.
        /// </summary>
        public IPrimitiveCurve createCurve(AbstractFactory factory)
        {
            IPrimitiveCurve retVal;
            DVector3d dvecX = vecX_;
            DVector3d dvecZ = vecZ_;
            PlacementZX zx = new PlacementZX(origin_, dvecZ, dvecX);

            Angle dangSweep = sweep_angle_;
            Angle dangStart = start_angle_;
            double arcRadius = radius_;
            retVal = factory.NewCircularArc(zx, arcRadius, dangStart, dangSweep);
            // Keeps this object alive until the factory call returns.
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
            double g0 = (before.End.Y - before.Start.Y) / (before.End.X - before.Start.X);
            double g1 = (after.End.Y - after.Start.Y) / (after.End.X - after.Start.X);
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
            Angle a0, a1;
            DVector3d v0, v1, vz, vx;
            DPoint3d o;
            DPoint3d op = new DPoint3d(Sc, Hc, 0);
            retVal = new CurveArc();

            retVal.radius_ = radius;
            o = op;
            retVal.origin_ = o;
            vz = new DVector3d(0, 0, 1);
            v0 = vz;
            retVal.vecZ_ = v0;
            vx = new DVector3d(radius, 0, 0);
            v1 = vx;
            retVal.vecX_ = v1;
            a1 = Angle.FromRadians(start);
            retVal.start_angle_ = a1;
            a0 = Angle.FromRadians(sweep);
            retVal.sweep_angle_ = a0;
            return retVal;
        }

        public static CurveArc toHorArc(Bentley.Geometry.Common.CircularArc arc)
        {
            CurveArc arc_cls = new CurveArc();
            return ArcHelpers.FillArc( arc,arc_cls);
        }

        /// <summary>
        /// Reads an arc drawn in a vertical plane. Points are remapped from (x, y, z) to (y, z, x)
        /// so that station runs along X and elevation along Y.
        /// </summary>
        public static CurveArc toVerArc(Bentley.Geometry.Common.CircularArc arc)
        {

            Tuple<double, double, double> sw;
            IBoundedParametricCurve proxy;
            Tuple<double, DPoint3d> sta_start, sta_end;
            byte turn;

            PlacementZX zx;
            if (arc == null) return null;

            CurveArc cls = new CurveArc();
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
                // This writes the normal and X axis straight into the fields without normalising
                // them, which overrides the normalised copies from ReadArcPlacement.
                zx.GetOriginZX(out point, out cls.vecZ_, out cls.vecX_);
            }
            proxy = Bentley.Geometry.Common.GeometryProxy.BoundedParametricCurveProxy(arc);
            if (proxy == null || Module1.isDefinedValue(proxy.Length()) == false) return null;
            sta_start = ArcHelpers.GetSta<IBoundedParametricCurve>(proxy, true);
            sta_end = ArcHelpers.GetSta<IBoundedParametricCurve>(proxy, false);
            DPoint3d sta_s = sta_start.Item2;
            DPoint3d sta_e = sta_end.Item2;
            DPoint3d op = cls.origin_;
            sw = ArcHelpers.GetSweepAngel(ref op, ref sta_s, ref sta_e);
           
            // Unlike toHorArc, this length comes from the proxy in its own units and is not
            // converted to UOR.
            cls.length_ = proxy.Length();
            if (signedSweep > 0 && sw.Item1 > 0) turn = 0;
            else turn = 1;
            cls.isTurn_ = turn != 0;
            // Unlike FillArc, Delta here gets no sign from the normal direction.
            cls.delta_ = sw.Item1;
            cls.staStart_ = sta_start.Item1;
            cls.staEnd_ = sta_end.Item1;
            cls.dirStart_ = sw.Item2;
            cls.dirEnd_ = sw.Item3;
            DPoint3d key = sta_start.Item2;
            DPoint3d val = sta_start.Item2;
            DPoint3d value = sta_start.Item2;
            // Axis remap: a point (x, y, z) becomes (y, z, x), so that x = 3, y = 10, z = 5 turns
            // into (10, 5, 3).
            DPoint3d point2 = new DPoint3d(value.Y, val.Z, key.X);
            DPoint3d start_ = point2;
            cls.start_ = start_;
            DPoint3d key2 = sta_end.Item2;
            DPoint3d val2 = sta_end.Item2;
            DPoint3d val3 = sta_end.Item2;
            DPoint3d point3 = new DPoint3d(val3.Y, val2.Z, key2.X);
            DPoint3d end_ = point3;
            cls.end_ = end_;
            DPoint3d center;
            // When the X axis does not lie along global Z, the center is remapped like the end
            // points. Otherwise the raw placement origin, in unconverted units, is used.
            if (cls.isNormalZ_ == false)
            {
                DPoint3d key3 = cls.origin_;
                DPoint3d val4 = cls.origin_;
                DPoint3d val5 = cls.origin_;
                DPoint3d point4 = new DPoint3d(val5.Y, val4.Z, key3.X);
                center = point4;
                cls.origin_ = center;
            }
            else
            {
                center = point;
                cls.origin_ = center;
            }

            #endregion

            cls.sweep_angle_ = sweep;
            cls.start_angle_ = start;
            return cls;
        }
    }
}
