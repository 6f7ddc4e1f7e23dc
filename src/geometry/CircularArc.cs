/*
 * Holds one circular arc as an importable item: its radius, length, deflection, directions,
 * stations, points, vectors and angles are kept in plain fields behind matching properties. The
 * static toItem builds an item from a library arc through ArcHelpers.FillArc, and Import later
 * copies the item onto a newly allocated native arc and hands it to the base class's importObject.
 * Nothing here checks that the values agree with each other, so whoever fills the item must keep
 * radius, length, delta and stations consistent. The item is always importable.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using wrapper;

namespace geometry
{
    public sealed partial class CircularArc : Item, ieimport.IImportItem
    {
        #region public proprs
        /// <summary>
        /// Both constants go to the base constructor, as field name and as feature name; setNames
        /// below sets its own default feature name, "Arc", rather than using m_feature.
        /// </summary>
        private const String m_field = "CircularArc";
        private const String m_feature = "CircularArc";


        #region field access
        /// <summary>
        /// Each property below reads or writes its backing field directly with no check, so any
        /// value is stored as given, including NaN, zero or a negative radius.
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
            // UnmanagedType.U1 makes the bool cross to native code as a single byte, on both the
            // getter's return value and the setter's parameter; IsNormalZ does the same.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return isTurn_; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { isTurn_ = value; }
        }

        public bool IsNormalZ
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return isNormalZ_; }
            [param: MarshalAs(UnmanagedType.U1)]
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

        public double Radius
        {
            get { return radius_; }
            set { radius_ = value; }
        }

        public Angle StartAngle
        {
            get { return start_angle_; }
            set { start_angle_ = value; }
        }

        public Angle SweepAngle
        {
            get { return sweep_angle_; }
            set { sweep_angle_ = value; }
        }
        #endregion
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public CircularArc()
            : this(String.Empty)
        {
        }

        /// <summary>
        /// The one name is passed as both the name and the short name; the default constructor
        /// passes String.Empty, which setNames later replaces.
        /// </summary>
        public CircularArc(String name)
            : base(m_field, name, name, m_feature)
        {
        }

        /// <summary>
        /// canImport
        /// </summary>
        /// <param name=""></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport()
        {
            // Any arc is importable, whatever its fields hold, including an item whose fields are
            // all still zero.
            return true;
        }

        /// <summary>
        /// setNames
        /// </summary>
        /// <param name="names"></param>
        /// <returns></returns>
        public void setNames(Names names)
        {
            // Names are assigned first so that the blank checks below see any name they carry;
            // only a blank or whitespace Name or FeatureName gets a default.
            this.Names = names;
            if (String.IsNullOrWhiteSpace(Name))
                Name = Module1.createName("Arc");

            if (String.IsNullOrWhiteSpace(FeatureName))
                FeatureName = "Arc";
        }

        /// <summary>
        /// setNotes
        /// </summary>
        /// <param name="notes"></param>
        /// <returns></returns>
        public void setNotes(String notes)
        {
            Notes = notes;
        }

        /// <summary>
        /// A standalone arc with the item's values, from its start point.
        /// </summary>
        unsafe public void Import(tps.ie.DexData* data)
        {
            // The native arc's storage is sized from sizeof(tps.ie.DexArc), and the pointer
            // returned by xf is the one that every later call writes to and that is finally handed
            // to importObject.
            tps.ie.DexArc* arc = Module1.xf((tps.ie.DexArc*)Module1.xh((ulong)sizeof(tps.ie.DexArc)));
            // Each scalar is passed to xc together with its EADataType key; the seven calls pass
            // radius, length, delta, both directions and both stations.
            Module1.xc(arc, tps.ie.DexArc.EADataType.Radius, radius_);
            Module1.xc(arc, tps.ie.DexArc.EADataType.Length, length_);
            Module1.xc(arc, tps.ie.DexArc.EADataType.Delta, delta_);
            Module1.xc(arc, tps.ie.DexArc.EADataType.DirStart, dirStart_);
            Module1.xc(arc, tps.ie.DexArc.EADataType.DirEnd, dirEnd_);
            Module1.xc(arc, tps.ie.DexArc.EADataType.StaStart, staStart_);
            Module1.xc(arc, tps.ie.DexArc.EADataType.StaEnd, staEnd_);
            // The turn flag goes through its own call, xd, and not through the keyed xc calls.
            Module1.xd(arc, isTurn_);
            // st is a stack local, so its address is only valid inside this method; it is filled
            // by toStation from the start point and then passed to xe and aau.
            tps.ie.DexStation st;
            Module1.xe(arc, WPoint3d.toPoint(start_).toStation(&st));
            Module1.aau(&st);
            // Only the start point is passed across; origin, end point, vectors, angles and
            // IsNormalZ are not read by Import.
            importObject(data, (tps.ie.DexObject*)arc);
        }

        /// <summary>
        /// A fresh item is handed to ArcHelpers.FillArc, and whatever that call returns is what the
        /// caller gets.
        /// </summary>
        static public geometry.ieimport.IImportItem toItem(Bentley.Geometry.Common.CircularArc arc)
        {
            return ArcHelpers.FillArc(arc, new CircularArc());
        }

        #region private fields
        /// <summary>
        /// Fields start at their defaults (0.0, false and default structs) until a setter or
        /// FillArc assigns them.
        /// </summary>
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
    }
}
