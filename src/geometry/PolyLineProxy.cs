/*
 * Holds a list of points that approximates a spline or a clothoid spiral, so that the curve can be
 * imported as a plain native polyline. The toItem overloads sample the library curve through
 * PointItem.GetPoints and store the result as the point list; spirals of any type other than
 * clothoid are refused with null. Import builds the native polyline through PolylineHelpers, the
 * same way LineString does. canImport is always true, so an empty list is imported as well.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using wrapper;

namespace geometry
{
    public sealed partial class PolyLineProxy : Item, ieimport.IImportItem
    {
        /// <summary>
        /// Both constants go to the base constructor, and m_feature is also the default feature
        /// name in setNames.
        /// </summary>
        private const String m_field = "PolyLineProxy";
        private const String m_feature = "PolyLineProxy";

        /// <summary>
        /// PointList
        /// </summary>
        public List<WPoint3d> PointList
        {
            // The getter returns the live list, and the setter stores the caller's list without
            // copying it.
            get
            {
                return m_list;
            }
            set
            {
                m_list = value;
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public PolyLineProxy()
            : this(String.Empty)
        {
        }

        public PolyLineProxy(String name)
            : base(m_field, name, name, m_feature)
        {
            // Each constructor path starts with an empty, non-null list; FromSpiral and FromSpline
            // then replace it.
            m_list = new List<WPoint3d>();
        }

        /// <summary>
        /// AddPoint
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public void AddPoint(ref DPoint3d point)
        {
            // The library point is converted through CreatePoint before it is appended.
            m_list.Add(CreatePoint(ref point));
            GC.KeepAlive(this);
        }

        public void Add(WPoint3d point)
        {
            // Unlike AddPoint, the WPoint3d given is stored as it is, so the caller and the item
            // share the same object.
            m_list.Add(point);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// canImport
        /// </summary>
        /// <param name=""></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport()
        {
            // Any proxy is importable, even one with no points.
            return true;
        }

        /// <summary>
        /// setNames
        /// </summary>
        /// <param name="names"></param>
        /// <returns></returns>
        public void setNames(Names names)
        {
            // Only blank or whitespace names are replaced with the defaults.
            Names = names;
            if (String.IsNullOrWhiteSpace(this.Name))
                this.Name = Module1.createName("PolyLineProxy");

            if (String.IsNullOrWhiteSpace(this.FeatureName))
                this.FeatureName = m_feature;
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

        unsafe public void Import(tps.ie.DexData* data)
        {
            // The polyline from toDexPolyLine goes to aeb along with the value from aln(data).
            Module1.aeb(Module1.aln(data), (tps.ie.DexObject*)toDexPolyLine(Module1.alo(data)));
        }

        /// <summary>
        /// toDexPolyLine
        /// </summary>
        /// <param name="drawDictionary"></param>
        /// <returns></returns>
        unsafe public tps.ie.DexPolyLine* toDexPolyLine(tps.ie.DexDrawDictionary* drawDictionary)
        {
            // PolylineHelpers receives this item and the draw dictionary, which is the same helper
            // LineString uses.
            return PolylineHelpers.toDexPolyLine(this, drawDictionary);
        }

        /// <summary>
        /// The sampled points replace the list created by the constructor; nothing else on the new
        /// item is set, so names come later from setNames.
        /// </summary>
        static PolyLineProxy FromSpiral(Bentley.Geometry.Common.TransitionSpiral item)
        {
            var polyLine = new PolyLineProxy();
            polyLine.m_list = PointItem.GetPoints(item);
            return polyLine;
        }


        /// <summary>
        /// Works like FromSpiral, but takes a B-spline curve.
        /// </summary>
        static PolyLineProxy FromSpline(Bentley.Geometry.Common.BsplineCurve item)
        {
            var polyLine = new PolyLineProxy();
            polyLine.m_list = PointItem.GetPoints(item);
            return polyLine;
        }

        /// <summary>
        /// toItem
        /// </summary>
        /// <param name="spline"></param>
        /// <returns></returns>
        static public PolyLineProxy toItem(Bentley.Geometry.Common.BsplineCurve spline)
        {
            // A null spline gives null; every non-null spline is accepted.
            if (spline == null) return null;
            return FromSpline(spline);
        }

        /// <summary>
        /// toItem
        /// </summary>
        /// <param name="sp"></param>
        /// <returns></returns>
        public static PolyLineProxy toItem(Bentley.Geometry.Common.TransitionSpiral sp)
        {
            // Only a non-null spiral whose type Module1.parseSpiralType reads as Clothoid is
            // converted; null and every other spiral type give null.
            if (sp != null && SpiralType.Clothoid == Module1.parseSpiralType(sp.GetSpiralType()))
                return FromSpiral(sp);
            return null;
        }

        /// <summary>
        /// pointList
        /// </summary>
        private List<WPoint3d> m_list;
    }
}
