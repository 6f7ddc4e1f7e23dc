/*
 * Carries a polygon as an ordered list of points between host geometry and the native Dex format.
 * toPolygon builds it from a native DexArea or DexPolyLine together with the matching symbology,
 * and toItem builds it from a host polygon, including the closing point. exportItem writes the
 * points into a new host polygon on an EC instance. Import writes them, without the final closure
 * point, into a newly allocated closed DexArea.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;
using tps.ie;
using wrapper;
using geometry.ieexport;
using geometry.ieimport;
using DPoint3d = Bentley.Geometry.DPoint3d;
using AreaSymb = symb.AreaSymb;
using PolyLineSymb = symb.PolyLineSymb;

// ReSharper disable once CheckNamespace
namespace geometry
{
    public sealed class Polygon : Item, IExportItem, IImportItem
    {
        private const string field = "PolygonEntity3d";
        private const string feature = "Area";

        /// <summary>
        /// Points in boundary order. When toItem fills the list, its last entry repeats the first.
        /// </summary>
        private List<WPoint3d> m_list = new List<WPoint3d>();

        public Polygon(string name)
            : base(field, name, name, feature)
        {
        }
        public Polygon(): this(string.Empty)
        {
        }

        #region create Polygon

        private unsafe void AddPoint(DexStation* st)
        {
            m_list.Add(WPoint3d.toPoint(st));
        }
        
        public void AddPoint(ref DPoint3d point)
        {
            m_list.Add(CreatePoint(ref point));
        }

        /// <summary>
        /// Vertices are copied in native order, and an AreaSymb built from the area is attached.
        /// </summary>
        public static unsafe Polygon toPolygon(DexData* iedata, string name, DexArea* p)
        {
            if (p == null)
                return null;

            var poly = new Polygon(name: name);
            for (int i = 0; i < p->Count(); ++i)
                poly.AddPoint(p->Vertices(i));
            poly.Symbology = new AreaSymb(iedata, p);
            return poly;
        }

        /// <summary>
        /// Works like the area overload, but attaches a PolyLineSymb, which Import skips because it
        /// only applies an AreaSymb.
        /// </summary>
        public static unsafe Polygon toPolygon(DexData* iedata, string name, DexPolyLine* p)
        {
            if (p == null)
                return null;

            var poly = new Polygon(name: name);
            for (int i = 0; i < p->Count(); ++i)
                poly.AddPoint(p->Vertices(i));
            poly.Symbology = new PolyLineSymb(iedata, p);
            return poly;
        }
        
        #endregion
        
        #region implements IImportItem

        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport() => canExport();

        public void setNames(Names names)
        {
            Names = names;
            // Blank names are replaced: Name with a generated "polygon" name and FeatureName with
            // the "Area" constant.
            if (string.IsNullOrWhiteSpace(Name))
                Name = Module1.createName("polygon");

            if (string.IsNullOrWhiteSpace(FeatureName))
                FeatureName = feature;
        }

        public void setNotes(string notes)
        {
            Notes = notes;
        }

        /// <summary>
        /// A closed area with the item's fill and transparency. The closure point that toItem keeps
        /// is not written.
        /// </summary>
        public unsafe void Import(DexData* data)
        {
            DexArea* area = Module1.xn((DexArea*)Module1.xp((ulong)sizeof(DexArea)), true);
            // GetRange drops the last point, which is the closure toItem added; for A,B,C,A the
            // area receives A,B,C.
            PolylineHelpers.AddVertices((DexPolyLine*)area, m_list.GetRange(0, m_list.Count - 1), false);
            AreaSymb symbology = Symbology as AreaSymb;
            // Fill and transparency are written only for an AreaSymb, so polygons built from a
            // DexPolyLine carry none.
            if (symbology != null)
                Module1.xm(area, symbology.op_Implicit());
            importObject(data, (DexObject*)area);
        }

        public static IImportItem toItem(Bentley.Geometry.Common.Polygon pol)
        {
            // A host polygon with no points apart from its closure gives null.
            if (pol == null || pol.PointCountNoClosure() < 1)
                return null;

            {
                var polygon = new Polygon();
                // Points are taken with the closure, so the list ends with the first point
                // repeated.
                foreach (var point3d in pol.PointsWithClosure())
                {
                    var point = point3d;
                    polygon.AddPoint(ref point);
                }
                return polygon;
            }
        }
        #endregion

        #region implements IExportItem

        [return: MarshalAs(UnmanagedType.U1)]
        public bool canExport() => m_list.Count > 0;

        public string levelName() => Symbology != null && Symbology.Level != null? Symbology.Level.Name : null;
        
        public void exportSymbology(IGeometry geom)
        {
            InstanceSymbology(geom);
            if (geom != null && Symbology != null)
                Symbology.instance(geom);
        }

        public List<IECInstance> exportItem(IECSchema schema, int levelid)
        {
            try
            {
                if (Symbology != null)
                    Symbology.Level.Id = (uint)levelid;
                var cls  = schema[FieldName];
                var instance = cls.CreateInstance();
                Instance(instance);
                // Points go into the new host polygon in list order, including the closure point
                // when one is present.
                var polygon = Factory.DefaultFactory.NewPolygon();
                foreach (var point in m_list)
                {
                    polygon.AddPoint(point);
                }
                var geoValue = (IECGeometryValue) instance["Geometry"];
                geoValue.GeometryValue = polygon;
                exportSymbology(geoValue.GeometryValue);

                return GeometryAlgo.CreateInstances(instance, GeometryAlgo.AddECRelationInstance(SyncId, cls, instance, schema));
            }
            catch (Exception e)
            {
                icm.Log.Error($"An error is occurred as running instanceData function [Polygon]! [{e}]");
                // Failures are logged and returned as null instead of being thrown.
                return null;
            }
        }
        #endregion
    }
}
