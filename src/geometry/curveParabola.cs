/*
 * Holds a parabola as three points, start, intersection point and end, which createCurve uses as
 * the control points of an open order-3 B-spline. toParabola reads them from a B-spline with
 * exactly three control points, or takes them directly. createVerDexParabola writes the
 * intersection point and the run as a long-section record.
 */
using Bentley.Geometry;
using Bentley.Geometry.Common;
using System;
using wrapper;

namespace geometry
{
    public sealed class CurveParabola : CurveItem
    {
        #region Properties
        public WPoint3d Start { get { return this.start_; } set { this.start_ = value; } }
        public WPoint3d Ip { get { return this.ip_; } set { this.ip_ = value; } }
        public WPoint3d End { get { return this.end_; } set { this.end_ = value; } }
        #endregion

        #region
        private WPoint3d start_;
        private WPoint3d ip_;
        private WPoint3d end_;
        /// <summary>
        /// Starts as an empty BaseSymb from the constructor; getLayerName returns its level's name
        /// once toParabola sets one.
        /// </summary>
        private symb.BaseSymb symboloby_;
        #endregion

        public IPrimitiveCurve createCurve(AbstractFactory factory)
        {
            // Order 3 means degree 2, so the three control points define one quadratic segment.
            IBsplineCurveConstruction bs = factory.NewBsplineCurve();

            bs.AddControlPoint(this.start_.op_Implicit());
            bs.AddControlPoint(this.ip_.op_Implicit());
            bs.AddControlPoint(this.end_.op_Implicit());
            bs.SetClosed(false);
            bs.SetOrder(3);
            GC.KeepAlive(this);
            return bs;
        }

        public string getLayerName()
        {
            string retVal;
            symb.BaseSymb symb = this.symboloby_;
            if (symb != null && symb.Level != null)
            {
                retVal = symboloby_.Level.Name;
                GC.KeepAlive(this);
                return retVal;
            }
            GC.KeepAlive(this);
            return null;
        }
        /// <summary>
        /// Parabola long section at the intersection point, as long as the curve's run in station.
        /// </summary>
        public unsafe tps.ie.DexLongSection* createVerDexParabola()
        {
            tps.ie.DexLongSection* ls = Module1.zt((tps.ie.DexLongSection*)Module1.zv((ulong)sizeof(tps.ie.DexLongSection)), tps.ie.DexLongSection.ELSType.Parabola);
            // Station and height are the intersection point's X and Y. Length is the run in X from
            // start to end; for example, start X 100 and end X 180 give 80.
            Module1.zs(ls, tps.ie.DexLongSection.ELSDataType.Station, ip_.X);
            Module1.zs(ls, tps.ie.DexLongSection.ELSDataType.Height, ip_.Y);
            Module1.zs(ls, tps.ie.DexLongSection.ELSDataType.Length, end_.X - start_.X);
            return ls;
        }
        public static CurveParabola toParabola(BsplineCurve curve)
        {
            // Any other count of control points is refused with null.
            if (curve.GetControlPointCount() != 3) return null;
            CurveParabola cls;
            DPoint3d point;
            point = new DPoint3d();
            cls = new CurveParabola();
            curve.TryGetControlPoint(0, out point);
            cls.start_ = WPoint3d.toPoint(point);
            curve.TryGetControlPoint(1, out point);
            cls.ip_ = WPoint3d.toPoint(point);
            curve.TryGetControlPoint(2, out point);
            cls.end_ = WPoint3d.toPoint(point);
            // The curve's level is attached through the BaseSymb the constructor created.
            symb.Level level = new symb.Level(curve);
            if (level != null)
            {
                if (cls.symboloby_ == null) cls.symboloby_ = new symb.BaseSymb();
                cls.symboloby_.Level = level;
            }
            return cls;
        }
        /// <summary>
        /// Keeps the given points as they are; symbology stays the constructor's empty BaseSymb.
        /// </summary>
        public static CurveParabola toParabola(WPoint3d start, WPoint3d ip, WPoint3d end)
        {
            CurveParabola retVal;
            retVal = new CurveParabola();
            retVal.start_ = start;
            retVal.ip_ = ip;
            retVal.end_ = end;
            return retVal;
        }
        #region Constructors
        public CurveParabola()
        {
            // Points start null; createCurve needs all three set first.
            start_ = null;
            ip_ = null;
            end_ = null;
            symboloby_ = new symb.BaseSymb();
        }
        #endregion
    }
}
