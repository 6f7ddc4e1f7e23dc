/*
 * Turns alignment geometry into EC instances for export. HAlignment and VAlignment each build a
 * curve chain from their items through the default geometry factory. They place the chain in the
 * Geometry property of a new instance of the schema class named by FieldName and apply their
 * symbology to it; a failure inside the try is logged and gives null. Alignment pairs at most one
 * horizontal and one vertical part under one short name and exports each part with a relation of
 * its own. When both parts exist it also adds a relation joining the two.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;

namespace geometry.ieexport
{
    public sealed class HAlignment : Hal, IExportItem
    {
        public HAlignment(string name, string sname)
            : base(name, sname)
        {

        }

        /// <summary>
        /// Defers entirely to the inherited isValid check.
        /// </summary>
        public bool canExport()
        {
            return isValid();
        }

        /// <summary>
        /// InstanceSymbology runs even for a null geometry; the symbology object is applied only
        /// when both the geometry and the symbology exist.
        /// </summary>
        public void exportSymbology(IGeometry geom)
        {
            InstanceSymbology(geom);
            if (geom != null && Symbology != null)
            {
                Symbology.instance(geom);
                // Keeps this object reachable until here, as the other methods do after the last
                // use of their members.
                GC.KeepAlive(this);
            }
        }

        public string levelName()
        {
            // A missing symbology gives a null level name, which Controller.getId maps to its
            // default level.
            string results = (Symbology == null) ? null : Symbology.Level.Name;
            GC.KeepAlive(this);
            return results;
        }

        public List<IECInstance> exportItem(IECSchema schema, int levelid)
        {
            AbstractFactory factory = Factory.DefaultFactory;
            ICurveChainConstruction chain = factory.NewCurveChain();
            // Items that are not lines, spirals or arcs are skipped, so the chain holds only those
            // three kinds, in item order.
            foreach (CurveItem item in Items)
            {
                CurveLine line = item as CurveLine;
                if (line != null)
                {
                    chain.AddCurve(line.createCurve(factory));
                    continue;
                }

                CurveSpiral spiral = item as CurveSpiral;
                if (spiral != null)
                {
                    chain.AddCurve(spiral.createCurve(factory));
                    continue;
                }

                CurveArc arc = item as CurveArc;
                if (arc != null)
                    chain.AddCurve(arc.createCurve(factory));
            }

            // The chain is built before this try, so an exception while building it reaches the
            // caller instead of being logged here.
            try
            {
                IECInstance instance = schema[FieldName].CreateInstance();
                Instance(instance);
                // HiddenBaseAlignment is set only when the class defines that property, so classes
                // without it still export.
                if (instance.ClassDefinition["HiddenBaseAlignment"] != null)
                    instance["HiddenBaseAlignment"].NativeValue = false;

                IECGeometryValue value = (IECGeometryValue)instance["Geometry"];
                value.GeometryValue = chain;
                // Symbology is applied to the geometry read back from the property after the chain
                // was assigned.
                exportSymbology(value.GeometryValue);

                // Only the alignment instance itself is returned; Alignment.exportItem adds the
                // relations for the pair.
                List<IECInstance> results = new List<IECInstance>();
                results.Add(instance);
                GC.KeepAlive(this);
                return results;
            }
            catch (Exception e)
            {
                // Any failure is logged with the full exception text, and control falls through to
                // the null return.
                icm.Log.Error(String.Format("An Error occurred while running Export function [HAlignment]! [{0}]", e.ToString()));
            }
            GC.KeepAlive(this);
            return null;
        }
    }

    public sealed class VAlignment : Val, IExportItem
    {
        public VAlignment(string name, string sname)
            : base(name, sname)
        {

        }

        public bool canExport()
        {
            return isValid();
        }

        public string levelName()
        {
            string results = (Symbology == null) ? null : Symbology.Level.Name;
            GC.KeepAlive(this);
            return results;
        }

        public void exportSymbology(IGeometry geom)
        {
            InstanceSymbology(geom);
            if (geom != null && Symbology != null)
            {
                Symbology.instance(geom);
                GC.KeepAlive(this);
            }
        }

        public IECClass ecClass(IECSchema schema)
        {
            return ieCclass(schema);
        }

        public List<IECInstance> exportItem(IECSchema schema, int levelid)
        {
            AbstractFactory factory = Factory.DefaultFactory;
            ICurveChainConstruction chain = factory.NewCurveChain();
            // A vertical chain takes parabolas where the horizontal one takes spirals; any other
            // item type is skipped.
            foreach (CurveItem item in Items)
            {
                CurveLine line = item as CurveLine;
                if (line != null)
                {
                    chain.AddCurve(line.createCurve(factory));
                    continue;
                }

                CurveParabola parabola = item as CurveParabola;
                if (parabola != null)
                {
                    chain.AddCurve(parabola.createCurve(factory));
                    continue;
                }

                CurveArc arc = item as CurveArc;
                if (arc != null)
                    chain.AddCurve(arc.createCurve(factory));
            }

            try
            {
                IECClass cls = schema[FieldName];
                IECInstance instance = cls.CreateInstance();
                Instance(instance);

                IECGeometryValue value = (IECGeometryValue)instance["Geometry"];
                value.GeometryValue = chain;
                exportSymbology(value.GeometryValue);

                // Unlike HAlignment, the returned list is built by GeometryAlgo from the instance
                // together with a relation made from SyncId and the class.
                List<IECInstance> results = GeometryAlgo.CreateInstances(instance,
                    GeometryAlgo.AddECRelationInstance(SyncId, cls, instance, schema));
                GC.KeepAlive(this);
                return results;
            }
            catch (Exception e)
            {
                icm.Log.Error(String.Format("An error occurred while running Export function [VAlignment]! [{0}]", e.ToString()));
            }
            GC.KeepAlive(this);
            return null;
        }
    }

    /// <summary>
    /// Groups up to one horizontal and one vertical part under one name; either part may be null.
    /// </summary>
    public sealed class Alignment : IExportItem
    {
        private HAlignment hal_;
        private VAlignment val_;
        private string name_;

        public Alignment(string name)
        {
            hal_  = null;
            val_  = null;
            name_ = name;
        }

        public HAlignment HorAlignment
        {
            get
            {
                return hal_;
            }

            set
            {
                hal_ = value;
            }
        }

        public VAlignment VerAlignment
        {
            get
            {
                return val_;
            }

            set
            {
                val_ = value;
            }
        }

        /// <summary>
        /// Always reports exportable; whether anything is produced is decided in exportItem.
        /// </summary>
        public bool canExport()
        {
            return true;
        }

        /// <summary>
        /// Has no level of its own, because each part carries its own symbology.
        /// </summary>
        public string levelName()
        {
            return null;
        }

        public void exportSymbology(IGeometry geom)
        {
        }

        public List<IECInstance> exportItem(IECSchema schema, int levelid)
        {
            // With neither part set there is nothing to export.
            if (hal_ == null && val_ == null)
                return null;

            try
            {
                // Both parts take the pair's name as ShortName before either is exported, so they
                // carry the same name.
                if (hal_ != null)
                    hal_.ShortName = name_;
                if (val_ != null)
                    val_.ShortName = name_;

                List<IECInstance> results = new List<IECInstance>();
                Buddy horBuddy = null;
                Buddy verBuddy = null;

                if (hal_ != null)
                {
                    List<IECInstance> instances = hal_.exportItem(schema, levelid);
                    // Only the first instance of the part's list is used. If the part's export
                    // gave null, indexing it throws, and the whole pair is logged and dropped.
                    horBuddy = new Buddy(hal_.SyncId, schema[hal_.FieldName], instances[0]);
                    results.Add(instances[0]);
                    results.Add(GeometryAlgo.AddECRelationInstance(horBuddy, schema));
                }

                if (val_ != null)
                {
                    List<IECInstance> instances = val_.exportItem(schema, levelid);
                    verBuddy = new Buddy(val_.SyncId, schema[val_.FieldName], instances[0]);
                    results.Add(instances[0]);
                    results.Add(GeometryAlgo.AddECRelationInstance(verBuddy, schema));
                }

                // The relation between the horizontal and vertical parts is added only when both
                // parts were exported.
                if (horBuddy != null && verBuddy != null)
                    results.Add(GeometryAlgo.AddECRelationInstance(horBuddy, verBuddy, schema));

                return results;
            }
            catch (Exception e)
            {
                icm.Log.Error(String.Format("An Error occurred while running Export function [Alignment]! [{0}]", e.ToString()));
            }
            // Reached only through the catch, so a logged failure gives null instead of a partial
            // list.
            GC.KeepAlive(this);
            return null;
        }
    }
}
