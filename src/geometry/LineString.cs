/*
 * Holds an ordered list of vertices as a line string that can travel in either direction. Vertices
 * come from a native polyline through toLineString, which also copies its symbology, or from a
 * library CurveChain or LineString through toItem. Import turns the list into a native polyline
 * through PolylineHelpers. exportItem builds an EC instance whose Geometry value is a new library
 * line string holding the same points, then applies level and symbology. Both directions need at
 * least one vertex. Most members end with GC.KeepAlive(this), which keeps the item reachable until
 * that point.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using wrapper;

namespace geometry
{
    using Schema = Bentley.ECObjects.Schema;
    public sealed partial class LineString : Item, ieexport.IExportItem, ieimport.IImportItem
    {
        #region public proprs
        /// <summary>
        /// m_field is also the EC class name, because exportItem looks the class up by FieldName.
        /// </summary>
        private const String m_field = "LineString";
        private const String m_feature = "LineString";
        /// <summary>
        /// PointList
        /// </summary>
        public List<WPoint3d> PointList
        {
            // The getter hands out the live list, so a caller's changes to it show up in import
            // and export.
            get
            {
                return m_list;
            }
            // The setter stores the caller's list itself; a null list makes canImport, canExport
            // and every AddPoint throw.
            set
            {
                m_list = value;
            }
        }

        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public LineString()
            : this(String.Empty)
        {
        }

        public LineString(String name)
            : base(m_field, name, name, m_feature)
        {
            // The list is created here, and the parameterless constructor chains to this one, so
            // every item starts with an empty, non-null list.
            m_list = new List<WPoint3d>();
        }

        /// <summary>
        /// AddPoint
        /// </summary>
        /// <param name="st"></param>
        /// <returns></returns>
        unsafe private void AddPoint(tps.ie.DexStation* st)
        {
            // The native station is converted into a WPoint3d through WPoint3d.toPoint and
            // appended to the end, so vertex order follows the order of the calls.
            m_list.Add(WPoint3d.toPoint(st));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// toLineString: every vertex of the native polyline in order, with its symbology
        /// </summary>
        unsafe public static LineString toLineString(tps.ie.DexData* iedata, String name, tps.ie.DexPolyLine* l)
        {
            LineString ret = new LineString(name);
            // Vertices are read by index from 0 up to the count returned by xr, which is called
            // again on each pass; a polyline with 0 vertices yields an empty item that canImport
            // rejects.
            for (int i = 0; i < Module1.xr(l); ++i)
                ret.AddPoint(Module1.xq(l, i));
            // The symbology is built from the same native polyline and the import data, so level
            // and appearance go with the points.
            ret.Symbology = new symb.PolyLineSymb(iedata, l);
            return ret;
        }

        /// <summary>
        /// AddPoint
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public void AddPoint(ref DPoint3d point)
        {
            // The library point is converted through CreatePoint into a WPoint3d before it is
            // stored.
            m_list.Add(CreatePoint(ref point));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// AddLineString
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private void AddLineString(Bentley.Geometry.Common.LineString str)
        {
            // Points are appended in index order after the ones already there; no duplicates are
            // removed, so two strings that share an endpoint add that point twice.
            var len = str.GetPointCount();
            for (var i = 0; i < len; ++i)
            {
                DPoint3d pt = new DPoint3d();
                str.TryGetPoint(i, out pt);
                AddPoint(ref pt);
            }
        }

        /// <summary>
        /// canImport
        /// </summary>
        /// <param name=""></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport()
        {
            // True only when there is at least one vertex; a single vertex is enough to pass.
            var ret = (0 < m_list.Count);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// setNames
        /// </summary>
        /// <param name="names"></param>
        /// <returns></returns>
        public void setNames(Names names)
        {
            // The whole Names object is replaced before the blank checks, so those checks read the
            // names it brings.
            Names = names;
            // Default names are only filled when blank, so names supplied by the caller always
            // win; the feature name defaults to m_feature.
            if (String.IsNullOrWhiteSpace(this.Name))
                this.Name = Module1.createName("line_string");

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
            // The native polyline from toDexPolyLine is built with the dictionary from alo(data)
            // and then passed to aeb together with the value from aln(data).
            Module1.aeb(Module1.aln(data), (tps.ie.DexObject*)toDexPolyLine(Module1.alo(data)));
        }

        /// <summary>
        /// toDexPolyLine
        /// </summary>
        /// <param name="drawDictionary"></param>
        /// <returns></returns>
        unsafe public tps.ie.DexPolyLine* toDexPolyLine(tps.ie.DexDrawDictionary* drawDictionary)
        {
            // All the conversion work is in PolylineHelpers, which receives this item and the draw
            // dictionary.
            return PolylineHelpers.toDexPolyLine(this, drawDictionary);
        }

        /// <summary>
        /// toItem
        /// </summary>
        /// <param name="curveChain"></param>
        /// <returns></returns>
        public static ieimport.IImportItem toItem(Bentley.Geometry.Common.CurveChain curveChain)
        {
            // A null chain gives null, not an empty item.
            if (curveChain == null) return null;
            var i = new LineString();
            // The enumerator is walked by hand and disposed in the finally block, so it is
            // released even when AddLineString or the logging throws.
            var it = curveChain.Curves().GetEnumerator();
            try
            {
                while (it.MoveNext())
                {
                    // Only LineString members are kept, and their points are all appended into one
                    // list; any other curve is logged and skipped. For example, a chain of a
                    // 3-point string, an arc and a 2-point string gives 5 vertices and one error
                    // line.
                    Bentley.Geometry.Common.IPrimitiveCurve curve = it.Current;
                    var strString = curve as Bentley.Geometry.Common.LineString;
                    if (strString != null)
                        i.AddLineString(strString);
                    else
                        icm.Log.Error(String.Format("Found unsupported an IPrimitiveCurve item [{0}]", curve.ToString()));
                }
            }
            finally
            {
                // The null check on the enumerator is kept before Dispose is called.
                if (it != null)
                    it.Dispose();
            }
            // The item comes back even when no curve was a LineString, in which case its list is
            // empty and canImport returns false.
            return i;
        }

        /// <summary>
        /// toItem
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static ieimport.IImportItem toItem(Bentley.Geometry.Common.LineString str)
        {
            // A null string gives null; a string with no points gives an item with an empty list.
            if (str == null) return null;
            var i = new LineString();
            i.AddLineString(str);
            return i;
        }

        /// <summary>
        /// canExport
        /// </summary>
        /// <param name=""></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canExport()
        {
            // Export has the same rule as import: at least one vertex is needed.
            var ret = (0 < m_list.Count);
            GC.KeepAlive(this);
            return ret;
        }

        public String levelName()
        {
            // null is returned when there is no symbology or the symbology has no level, so a
            // missing level never throws here.
            var ret = (Symbology == null || Symbology.Level == null) ? null : Symbology.Level.Name;
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// exportSymbology
        /// </summary>
        /// <param name="geom"></param>
        /// <returns></returns>
        public void exportSymbology(Bentley.Geometry.Common.IGeometry geom)
        {
            // The base class's InstanceSymbology runs first, for any geom including null; the
            // item's own symbology is applied after it, and only when both geom and Symbology are
            // non-null.
            InstanceSymbology(geom);
            if (geom != null && Symbology != null)
            {
                Symbology.instance(geom);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// exportItem
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="levelid"></param>
        /// <returns></returns>
        public List<IECInstance> exportItem(Schema.IECSchema schema, int levelid)
        {
            try
            {
                // The level id given by the caller is written onto the item's level before the
                // instance is filled, so Instance and exportSymbology both see the new id.
                if (Symbology != null && Symbology.Level != null)
                {
                    Symbology.Level.Id = (uint)levelid;
                }
                // The EC class is found by FieldName; if the schema has no such class, or its
                // instance has no geometry property, the next lines throw and the catch below
                // returns null.
                Schema.IECClass schemaClass = schema[FieldName];
                IECInstance instance = schemaClass.CreateInstance();
                Instance(instance);
                var val = instance["Geometry"] as Bentley.ECObjects.Instance.IECGeometryValue;
                // A new library line string gets every vertex in list order; it is stored in the
                // instance only after all the points have been added.
                var lineString = Bentley.Geometry.Common.Factory.DefaultFactory.NewLineString();
                foreach (var point in m_list)
                {
                    lineString.AddPoint(point);
                }
                val.GeometryValue = lineString;
                // The symbology goes onto the value that the instance now holds, read back through
                // GeometryValue.
                exportSymbology(val.GeometryValue);
                // The relation instance for SyncId is made first and passed together with the main
                // instance to CreateInstances, whose list is what the caller gets.
                var ret = GeometryAlgo.CreateInstances(instance, GeometryAlgo.AddECRelationInstance(this.SyncId, schemaClass, instance, schema));
                GC.KeepAlive(this);
                return ret;
            }
            catch (Exception ex)
            {
                // Any exception is logged with its full text and swallowed, so callers must treat
                // a null result as a failed export.
                icm.Log.Error(String.Format("An error is occurred as running instanceData function [Polygon]! [{0}]", ex.ToString()));
            }
            GC.KeepAlive(this);
            return null;
        }

        #region private proprs
        /// <summary>
        /// pointList
        /// </summary>
        List<WPoint3d> m_list;
        #endregion
    }
}
