/*
 * Stores a transition spiral's placement, radii, bearings, length and active fractions. toSpiral
 * reads them from a library spiral, and createCurve passes the same fields back to the library
 * construction. toSpiral accepts only clothoids whose placement extractPlacement can read; it
 * converts radii, length and origin to UOR and keeps bearings and fractions as given.
 * createDexSpiral rebuilds the curve to find its end points, then writes them with the stored
 * values into an exchange record.
 */
using Bentley.Geometry;
using Bentley.Geometry.Common;
using System;
using wrapper;

namespace geometry
{
    public sealed class CurveSpiral : CurveItem
    {
        #region Fields
        private double start_radius_;
        private double end_radius_;
        private Angle start_bearing_;
        private Angle end_bearing_;
        /// <summary>
        /// toSpiral always sets Clothoid here; createDexSpiral maps any other value to Undefined.
        /// </summary>
        private SpiralType type_;
        private DPoint3d origin_;
        private DVector3d vecZ_;
        private DVector3d vecX_;
        private double length_;

        /// <summary>
        /// Active start and end fractions of the spiral, copied from the library and back to it
        /// unchanged.
        /// </summary>
        private double start_fraction_;
        private double end_fraction_;
        private symb.BaseSymb symbology_;
        #endregion
        #region Properties
        public double Length
        {
            get { return this.length_; }
            set { this.length_ = value; }
        }

        public double StartRadius
        {
            get { return this.start_radius_; }
            set { this.start_radius_ = value; }
        }

        public double EndRadius
        {
            get { return this.end_radius_; }
            set { this.end_radius_ = value; }
        }

        public Angle StartBearing
        {
            get { return this.start_bearing_; }
            set { this.start_bearing_ = value; }
        }
        public Angle EndBearing
        {
            get { return this.end_bearing_; }
            set { this.end_bearing_ = value; }
        }
        public SpiralType SpiralType
        {
            get { return this.type_; }
            set { this.type_ = value; }
        }
        public DPoint3d Origin
        {
            get { return this.origin_; }
            set { this.origin_ = value; }
        }
        public DVector3d VecZ
        {
            get { return this.vecZ_; }
            set { this.vecZ_ = value; }
        }
        public DVector3d VecX
        {
            get { return this.vecX_; }
            set { this.vecX_ = value; }
        }
        public double ActiveStartFraction
        {
            get { return this.start_fraction_; }
            set { this.start_fraction_ = value; }
        }
        public double ActiveEndFraction
        {
            get { return this.end_fraction_; }
            set { this.end_fraction_ = value; }
        }
        #endregion

        public IPrimitiveCurve createCurve(AbstractFactory factory)
        {
            // Values go back as stored, so a spiral from toSpiral is rebuilt with UOR radii,
            // length and origin.
            ITransitionSpiralConstruction sp = factory.NewTransitionSpiral();
            PlacementZX zx = new PlacementZX(this.origin_, vecZ_, vecX_);
            sp.SetPlacement(zx);
            sp.SetStartBearing(this.start_bearing_);
            sp.SetEndBearing(this.end_bearing_);
            sp.SetStartRadius(this.start_radius_);
            sp.SetEndRadius(this.end_radius_);
            sp.SetActiveStartFraction(this.start_fraction_);
            sp.SetActiveEndFraction(this.end_fraction_);
            // Module1.spiralTypeName turns the stored SpiralType into the library's type, reversing
            // the parseSpiralType mapping used in toSpiral.
            sp.SetSpiralType(Module1.spiralTypeName(this.type_));
            GC.KeepAlive(this);
            return sp;
        }

        /// <summary>
        /// Returns null for a null spiral, a type other than clothoid, a length rejected by
        /// Module1.isDefinedValue, or a placement that is not a horizontal ZX placement.
        /// </summary>
        public static CurveSpiral toSpiral(TransitionSpiral sp)
        {
            CurveSpiral retVal;
            if (sp == null || SpiralType.Clothoid != Module1.parseSpiralType(sp.GetSpiralType())) return null;
            retVal = new CurveSpiral();
            // Only clothoids pass the test above, so that is the type.
            retVal.type_ = SpiralType.Clothoid;
            // Placement is read before any other value; a failed extraction discards the partly
            // filled result.
            if (Module1.isDefinedValue(sp.Length()) == false || extractPlacement(retVal, sp) != true) return null;

            retVal.start_bearing_ = sp.GetStartBearing();
            retVal.end_bearing_ = sp.GetEndBearing();
            // Radii and length are converted to UOR; bearings and fractions are copied without
            // conversion.
            retVal.start_radius_ = Item.MetricToUor(sp.GetStartRadius());
            retVal.end_radius_ = Item.MetricToUor(sp.GetEndRadius());
            retVal.length_ = Item.MetricToUor(sp.Length());
            retVal.start_fraction_ = sp.GetActiveStartFraction();
            retVal.end_fraction_ = sp.GetActiveEndFraction();
            return retVal;
        }

        /// <summary>
        /// Spiral of the exchange data: its start and end points (on the curve it builds), radii,
        /// length, bearings and type.
        /// </summary>
        public unsafe tps.ie.DexSpiral* createDexSpiral()
        {
            // Builds the library curve with the default factory to get its end points, at
            // fractions 0 and 1 of the bounded proxy, in the units stored on this object.
            IBoundedParametricCurve proxy = GeometryProxy.BoundedParametricCurveProxy(createCurve(Factory.DefaultFactory));
            DPoint3d start = proxy.PointAtFraction(0), end = proxy.PointAtFraction(1);
            tps.ie.DexSpiral* s = Module1.zc((tps.ie.DexSpiral*)Module1.ze((ulong)sizeof(tps.ie.DexSpiral)));
            // Only X and Y of each end are written.
            Module1.za(s, tps.ie.DexSpiral.ESpiralPositionType.Start, start.X, start.Y, null);
            Module1.za(s, tps.ie.DexSpiral.ESpiralPositionType.End, end.X, end.Y, null);
            Module1.yy(s, tps.ie.DexSpiral.ESpiralDataType.RadiusStart, start_radius_);
            Module1.yy(s, tps.ie.DexSpiral.ESpiralDataType.RadiusEnd, end_radius_);
            Module1.yy(s, tps.ie.DexSpiral.ESpiralDataType.Length, length_);
            // Bearings are written in degrees.
            Module1.yy(s, tps.ie.DexSpiral.ESpiralDataType.DirStart, start_bearing_.Degrees);
            Module1.yy(s, tps.ie.DexSpiral.ESpiralDataType.DirEnd, end_bearing_.Degrees);
            Module1.zb(s, type_ == SpiralType.Clothoid ? tps.ie.DexSpiral.ESpiralType.Clothoid : tps.ie.DexSpiral.ESpiralType.Undefined);
            return s;
        }

        /// <summary>
        /// Null until symbology with a level is set; toSpiral sets none, so a spiral it builds has
        /// no layer name.
        /// </summary>
        public string getLayerName()
        {
            string retVal;
            symb.BaseSymb symb = symbology_;
            if (symb != null && symb.Level != null)
            {
                retVal = symbology_.Level.Name;
                GC.KeepAlive(this);
                return retVal;
            }
            GC.KeepAlive(this);
            return null;
        }

        /// <summary>
        /// When the placement is a PlacementZX whose normal lies along global Z, up or down, copies
        /// into cls the origin converted to UOR, the unit normal, and the X axis as returned.
        /// Returns false for any other placement and logs an error for a tilted normal; in either
        /// case cls is left unchanged.
        /// </summary>
        private static bool extractPlacement(CurveSpiral cls, TransitionSpiral sp)
        {
            PlacementZX zx;
            DPoint3d center;
            DVector3d zP = new DVector3d(0.0, 0.0, 0.0);
            DVector3d xP = new DVector3d(0.0, 0.0, 0.0);
            DVector3d nP = new DVector3d(0.0, 0.0, 1.0);

            zx = sp.GetPlacement() as PlacementZX;
            if (zx != null)
            {
                center = new DPoint3d(0, 0, 0);
                zx.GetOriginZX(out center, out zP, out xP);
                // Normalized so the parallel test sees direction only; xP is stored as returned.
                zP.NormalizeInPlace();
                if(zP.IsParallelOrOppositeTo(ref nP) != true)
                {
                    icm.Log.Error("Invalid NormalZ while extracting a placement");
                    return false;
                }

                cls.origin_ = Item.MetricToUor(center);

                cls.vecZ_ = zP;

                cls.vecX_ = xP;
            }
            else return false;
            return true;
        }
    }
}
