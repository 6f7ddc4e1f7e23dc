/*
 * Handles straight segments, dispatch from library geometry to items, and terrain surfaces.
 * PolyLine keeps exactly two vertices; it comes from two chosen vertices of a native polyline or
 * from a library segment, it imports as a two-vertex native polyline and it exports as an EC
 * instance holding a library line segment. GeometryGroupHelper picks the item type for a library
 * geometry by testing its runtime type in a fixed order, and it flattens segments, spirals, arcs
 * and line strings into lists of points. TerrainSurface reads named geometry groups from an EC
 * instance into one point list per part, keyed by part name, and Import builds a native surface
 * from those lists: a position for each entry under "Points", and a typed breakline for each other
 * part.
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
    /// <summary>
    /// The EC class is taken from m_field, so a two-point line exports as "LinearEntity3d" even
    /// though its feature name is "PolyLine".
    /// </summary>
    public sealed class PolyLine : Item, ieimport.IImportItem, ieexport.IExportItem
    {
        private const String m_field = "LinearEntity3d";
        private const String m_feature = "PolyLine";

        #region public proprs
        /// <summary>
        /// Start and End are references to WPoint3d objects and may be null; the item is importable
        /// and exportable only when both are set.
        /// </summary>
        public WPoint3d Start
        {
            get
            {
                return start_;
            }
            set
            {
                start_ = value;
            }
        }

        public WPoint3d End
        {
            get
            {
                return end_;
            }
            set
            {
                end_ = value;
            }
        }
        #endregion
        /// <summary>
        /// The points are stored as given, not copied, so later changes to the same WPoint3d
        /// objects are seen by this item.
        /// </summary>
        public PolyLine(String name, WPoint3d start, WPoint3d end)
            : base(m_field, name, name, m_feature)
        {
            start_ = start;
            end_ = end;
        }

        /// <summary>
        /// All three arguments are null, so a default item fails canImport and canExport until both
        /// endpoints are set.
        /// </summary>
        public PolyLine()
            : this(null, null, null)
        {
        }

        /// <summary>
        /// toLine
        /// </summary>
        /// <param name="l"></param>
        /// <param name="startIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        unsafe public static PolyLine toLine(tps.ie.DexData* iedata, String name, tps.ie.DexPolyLine* l, Int32 startIndex, Int32 endIndex)
        {
            // startIndex and endIndex pick the two vertices of the native polyline that become
            // start and end, and its symbology is copied onto the new item.
            PolyLine ret = new PolyLine(name, WPoint3d.toPoint(Module1.xq(l, startIndex)), WPoint3d.toPoint(Module1.xq(l, endIndex)));
            // The symbology is built from the whole native polyline, not only from the two chosen
            // vertices.
            ret.Symbology = new symb.PolyLineSymb(iedata, l);
            return ret;
        }

        /// <summary>
        /// canImport
        /// </summary>
        /// <param name=""></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport()
        {
            // Both endpoints must be non-null; the two points may still be equal.
            return ((start_ != null) && (end_ != null));
        }

        /// <summary>
        /// setNames
        /// </summary>
        /// <param name="names"></param>
        /// <returns></returns>
        public void setNames(Names names)
        {
            // Only blank or whitespace names are replaced, with Module1.createName("line") and the
            // "PolyLine" feature name.
            Names = names;
            if (String.IsNullOrWhiteSpace(Name))
                Name = Module1.createName("line");

            if (String.IsNullOrWhiteSpace(FeatureName))
                FeatureName = m_feature;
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
        /// An open two-vertex polyline.
        /// </summary>
        unsafe public void Import(tps.ie.DexData* data)
        {
            // The size passed to xk is sizeof(tps.ie.DexPolyLine); the pointer returned by xi is
            // filled with vertices and then handed to importObject.
            tps.ie.DexPolyLine* line = Module1.xi((tps.ie.DexPolyLine*)Module1.xk((ulong)sizeof(tps.ie.DexPolyLine)), false);
            // The list always has exactly two entries, start then end, so the order of the
            // vertices follows the item's direction.
            PolylineHelpers.AddVertices(line, new List<WPoint3d> { start_, end_ }, false);
            importObject(data, (tps.ie.DexObject*)line);
        }

        /// <summary>
        /// toItem
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static ieimport.IImportItem toItem(Bentley.Geometry.Common.LineSegment line)
        {
            // A null segment gives null, not an item with empty endpoints.
            if (line == null) return null;
            DPoint3d start, end;
            // Both endpoints are read from the segment and each is converted through CreatePoint;
            // the name stays empty until setNames fills it in.
            line.GetLineSegment(out start, out end);
            return new PolyLine(String.Empty, CreatePoint(ref start), CreatePoint(ref end));
        }

        //-------------------------------------------------------
        // EXPORT RULES
        //-------------------------------------------------------

        /// <summary>
        /// canExport
        /// </summary>
        /// <param name=""></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canExport()
        {
            // Export uses the import rule, so both endpoints must be set.
            return canImport();
        }

        public String levelName()
        {

            // null comes back when there is no symbology or no level.
            var ret = (Symbology == null || Symbology.Level == null) ? null : Symbology.Level.Name;
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// exportSymbology
        /// </summary>
        /// <param name="geom"></param>
        /// <returns></returns>
        public void exportSymbology(IGeometry geom)
        {
            // The base class's InstanceSymbology runs for every geom; the item's own symbology is
            // added only when both geom and Symbology are non-null.
            InstanceSymbology(geom);
            if (geom != null && Symbology != null)
            {
                Symbology.instance(geom);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// ecClass
        /// </summary>
        /// <param name="schema"></param>
        /// <returns></returns>
        public Bentley.ECObjects.Schema.IECClass ecClass(Bentley.ECObjects.Schema.IECSchema schema)
        {
            // ieCclass from the base class does the lookup; this method only exposes it under the
            // export name.
            return ieCclass(schema);
        }

        /// <summary>
        /// exportItem
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="levelid"></param>
        /// <returns></returns>
        public List<IECInstance> exportItem(Bentley.ECObjects.Schema.IECSchema schema, Int32 levelid)
        {
            try
            {
                // The caller's level id replaces the stored one before the instance is filled.
                if (Symbology != null && Symbology.Level != null)
                {
                    Symbology.Level.Id = (uint)levelid;
                }
                // If the class or the geometry property is missing, a later line throws and the
                // catch below turns that into a null result.
                var schemaClass = schema[FieldName];
                IECInstance instance = schemaClass.CreateInstance();
                Instance(instance);
                // EXPORT GEOMETRY
                var val = instance["Geometry"] as Bentley.ECObjects.Instance.IECGeometryValue;
                // These assignments rely on WPoint3d converting implicitly to DPoint3d; a null
                // endpoint fails here and ends in the catch.
                DPoint3d start = this.start_, end = this.end_;
                // The geometry is one library line segment from start to end, so direction is
                // kept.
                val.GeometryValue = Bentley.Geometry.Common.Factory.DefaultFactory.NewLineSegment(start, end);
                // EXPORT SYMBOLOGY
                exportSymbology(val.GeometryValue);
                // The relation for SyncId is built first and handed together with the instance to
                // CreateInstances, whose result is returned.
                var ret = GeometryAlgo.CreateInstances(instance, GeometryAlgo.AddECRelationInstance(this.SyncId, schemaClass, instance, schema));
                GC.KeepAlive(this);
                return ret;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the method returns null below.
                icm.Log.Error(String.Format("Error while Export line! [{0}]", ex.ToString()));
            }
            GC.KeepAlive(this);
            return null;
        }

        #region "private fields"
        /// <summary>
        /// Both fields start null, and only the constructors and the setters change them.
        /// </summary>
        WPoint3d start_ = null;
        WPoint3d end_ = null;
        #endregion

    }

    /// <summary>
    /// Holds only static methods; it keeps no state.
    /// </summary>
    internal struct GeometryGroupHelper
    {
        /// <summary>
        /// GetElement
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        public static ieimport.IImportItem GetElement(IGeometry geometry)
        {
            // The type tests run in this order and the first match wins: coordinate, polygon,
            // segment, line string.
            try
            {
                var coordinate = geometry as Bentley.Geometry.Common.Coordinate;
                if (coordinate != null)
                    return Point.toItem(coordinate);

                var polygon = geometry as Bentley.Geometry.Common.Polygon;
                if (polygon != null)
                    return Polygon.toItem(polygon);

                var line = geometry as Bentley.Geometry.Common.LineSegment;
                if (line != null)
                    return PolyLine.toItem(line);

                var str = geometry as Bentley.Geometry.Common.LineString;
                if (str != null)
                    return LineString.toItem(str);

                // Any other geometry type reaches this throw; a null geometry also fails here,
                // because GetType is called on null.
                throw new Exception("GetElementForGeometry - Element not yet implemented:" + geometry.GetType().ToString());
            }
            catch (Exception ex)
            {
                // Both the unsupported type and any exception from a toItem are only written to
                // the console, and the caller gets null.
                Console.WriteLine("Exception in GetElementForGeometry : {0}", ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Gives the points of one primitive curve; a segment, spiral, arc or line string is turned
        /// into points by PointItem.GetPoints.
        /// </summary>
        public static List<WPoint3d> GetBoundElement(Bentley.Geometry.Common.IGeometry geom)
        {
            // The list is created first, so the result is never null: an unsupported geometry or a
            // null from GetPoints leaves it empty.
            var list = new List<WPoint3d>();
            var curve = geom as Bentley.Geometry.Common.LineSegment;
            if (curve != null)
            {
                // A null result from GetPoints adds nothing, and the same holds in each branch
                // below.
                var segmentPoints = PointItem.GetPoints(curve);
                if (segmentPoints != null)
                    list.AddRange(segmentPoints);
            }
            else
            {
                // check if spiral
                var spiral = geom as Bentley.Geometry.Common.TransitionSpiral;
                // Spirals are tested only after segments, arcs after spirals and line strings
                // last; the first type that matches is the one used.
                if (spiral != null)
                {
                    var spiralPoints = PointItem.GetPoints(spiral);
                    if (spiralPoints != null)
                        list.AddRange(spiralPoints);
                }
                else
                {
                    // check if arc
                    var arc = geom as Bentley.Geometry.Common.CircularArc;
                    if (arc != null)
                    {
                        var arcPoints = PointItem.GetPoints(arc);
                        if (arcPoints != null)
                            list.AddRange(arcPoints);
                    }
                    else
                    {
                        // Anything that is none of the four types is logged and gives an empty
                        // list.
                        var curveString = geom as Bentley.Geometry.Common.LineString;
                        if (curveString != null)
                        {
                            var points = PointItem.GetPoints(curveString);
                            if (points != null)
                                list.AddRange(points);
                        }
                        else
                            icm.Log.Error(String.Format("Found unsupported an IPrimitiveCurve item [{0}]", geom.ToString()));
                    }
                }
            }
            // The caller gets a new list each time, which it may keep or change.
            return list;

        }

    }

    /// <summary>
    /// TerrainSurface
    /// </summary>
    public sealed partial class TerrainSurface : Item, ieimport.IImportItem
    {
        #region public proprs
        /// <summary>
        /// PointList
        /// </summary>
        public Dictionary<String, List<WPoint3d>> Points
        {
            // The getter returns the live dictionary, so changes the caller makes go straight into
            // the item.
            get
            {
                return this.items_;
            }
            set
            {
                items_ = value;
            }
        }

        #endregion
        /// <summary>
        /// The parameterless constructor uses the class's own field and feature names together with
        /// an empty name.
        /// </summary>
        public TerrainSurface()
            : this(String.Empty)
        {
        }

        public TerrainSurface(String name)
            : base(m_field, name, name, m_feature)
        {
        }

        /// <summary>
        /// This constructor lets a caller supply all four base names instead of the class
        /// constants.
        /// </summary>
        public TerrainSurface(String field_name, String name, String short_name, String feature_name)
            : base(field_name, name, short_name, feature_name)
        {
        }

        /// <summary>
        /// These names are both the EC property names that Extract reads and the keys of items_;
        /// every name except PointsName is also a key in breaklineTypes.
        /// </summary>
        private const String BreaklinesName = "Breaklines";
        private const String ContoursName = "Contours";
        private const String HolesName = "Holes";
        private const String HullName = "Hull";
        private const String IslandsName = "Islands";
        private const String PointsName = "Points";
        private const String SoftBreaklinesName = "SoftBreaklines";
        private const String VoidsName = "Voids";
        private const String m_field = "TerrainSurface";
        private const String m_feature = "Terrain Surface";

        /// <summary>
        /// Every member of the group is flattened into one point list stored under name; for
        /// example, a group of two 2-point segments gives 4 points under that key.
        /// </summary>
        public static void AddItem(Bentley.ECObjects.Instance.IECGeometryValue val, String name, TerrainSurface item)
        {
            // The value is expected to hold a Group; a group with no members returns early and
            // adds nothing.
            var group = val.GeometryValue as Bentley.Geometry.Common.Group;
            if (group.GetMemberCount() < 1)
                return;

            var points = new List<WPoint3d>();
            foreach (var member in group.Members())
                points.AddRange(GeometryGroupHelper.GetBoundElement(member));

            // The instance AddItem then ignores an empty list, so a group whose members give no
            // points leaves no key.
            item.AddItem(name, points);
        }

        /// <summary>
        /// The list is stored by reference, not copied.
        /// </summary>
        public void AddItem(String key, List<WPoint3d> points)
        {
            // An empty list or a null key is dropped silently; a key that is already present makes
            // Dictionary.Add throw ArgumentException.
            if (points.Count > 0 && key != null)
                items_.Add(key, points);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// canExport
        /// </summary>
        /// <param name=""></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canExport()
        {
            // Export is always allowed, even with no parts.
            return true;
        }

        public String levelName()
        {
            // Only Symbology is checked for null here; the expression then reads Level.Name
            // directly.
            var ret = (Symbology == null) ? null : Symbology.Level.Name;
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
        }

        /// <summary>
        /// isValid
        /// </summary>
        /// <param name=""></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool isValid()
        {
            // Every surface reports valid, whatever it holds.
            return true;
        }

        /// <summary>
        /// Sets all four flags on the given mesh instance to false, so the surface is marked
        /// neither a corridor component, closed, top nor bottom mesh.
        /// </summary>
        public void InstanceMesh(Bentley.ECObjects.Instance.IECInstance inst)
        {
            inst["isCorridorComponent"].NativeValue = false;
            inst["isClosedMesh"].NativeValue = false;
            inst["isTopMesh"].NativeValue = false;
            inst["isBottomMesh"].NativeValue = false;
            GC.KeepAlive(this);
        }

        #region ieimport.IImportItem Members


        /// <summary>
        /// canImport
        /// </summary>
        /// <param name=""></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport()
        {
            // True only when at least one part has been added.
            var ret = (0 < items_.Count);
            GC.KeepAlive(this);
            return ret;
        }

        public void setNames(Names names)
        {
            // Only FeatureName gets a default, through Module1.createName("TerrainSurface"); a
            // blank Name is left as it is.
            Names = names;
            if (String.IsNullOrWhiteSpace(FeatureName))
                FeatureName = Module1.createName(m_field);
            GC.KeepAlive(this);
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
        /// Points become the surface's positions and every other part one breakline of its type,
        /// built in place and moved into the surface through a shared pointer; the surface goes on
        /// the layer of the parts' level.
        /// </summary>
        unsafe public void Import(tps.ie.DexData* data)
        {
            // The native surface's storage is sized from sizeof(tps.ie.DexSurface), and the
            // pointer returned by yc is the one that positions and breaklines are added to.
            tps.ie.DexSurface* sf = Module1.yc((tps.ie.DexSurface*)Module1.ye((ulong)sizeof(tps.ie.DexSurface)));
            foreach (var item in items_)
            {
                // The "Points" entry adds one position per point and skips the breakline path
                // through continue.
                if (item.Key == PointsName)
                {
                    foreach (var point in item.Value)
                    {
                        tps.ie.DexPosition3D pos;
                        Module1.xz(sf, point.toPosition(&pos));
                    }
                    continue;
                }
                tps.ie.DexBreakline bl;
                // A key that is not in breaklineTypes, which the public AddItem or the Points
                // setter can bring in, makes this lookup throw KeyNotFoundException.
                Module1.vt(&bl, breaklineTypes[item.Key], false);
                // The breakline is passed as a polyline, and the same helper that PolyLine.Import
                // uses fills in its vertices.
                PolylineHelpers.AddVertices((tps.ie.DexPolyLine*)&bl, item.Value, true);
                boost.q sp;
                // The shared pointer sp is built around bl's address, and sp is then passed to xs
                // together with the surface.
                Module1.constructSharedPointer(&sp, &bl);
                Module1.xs(sf, &sp);
            }
            // The layer comes from the draw dictionary and symbology_; if no part had a level,
            // symbology_.Level is still whatever BaseSymb starts with.
            Module1.xw(sf, Module1.layerOf(Module1.alo(data), symbology_));
            // The finished surface goes to aeb together with the value from aln(data), the same
            // route LineString.Import uses.
            Module1.aeb(Module1.aln(data), sf);
        }

        /// <summary>
        /// Breakline type of each part but the points.
        /// </summary>
        static readonly Dictionary<String, tps.ie.DexBreakline.EDexBreaklineType> breaklineTypes = new Dictionary<String, tps.ie.DexBreakline.EDexBreaklineType>
        {
            { BreaklinesName, tps.ie.DexBreakline.EDexBreaklineType.Hard },
            { ContoursName, tps.ie.DexBreakline.EDexBreaklineType.Contour },
            { HolesName, tps.ie.DexBreakline.EDexBreaklineType.Hole },
            { HullName, tps.ie.DexBreakline.EDexBreaklineType.Hull },
            { IslandsName, tps.ie.DexBreakline.EDexBreaklineType.Island },
            { SoftBreaklinesName, tps.ie.DexBreakline.EDexBreaklineType.Soft },
            { VoidsName, tps.ie.DexBreakline.EDexBreaklineType.Void },
        };

        /// <summary>
        /// Extract
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        static private bool Extract(Bentley.ECObjects.Instance.IECInstance instance, String name, TerrainSurface item)
        {
            // A name that is not a property of the instance's class is skipped, and so is a
            // property whose value is not a geometry value.
            if (instance.ClassDefinition[name] != null)
            {
                var val = (instance[name] as Bentley.ECObjects.Instance.IECGeometryValue);
                if (val != null)
                {
                    // A "level" entry in the extended data replaces the surface's level each time,
                    // so when several parts carry one, the last part read wins; in toItem's order,
                    // for example, Voids beats Breaklines.
                    if (val.GeometryValue.ExtendedData != null && symb.ExtendedData.ContainsKey(val.GeometryValue, "level"))
                    {
                        String levelName = symb.ExtendedData.getString(val.GeometryValue, "level");
                        // The level is given only a name; UInt32.MaxValue is used for the id until
                        // exportItem-style code sets a real one.
                        item.symbology_.Level = new symb.Level(levelName, UInt32.MaxValue);
                    }
                    // add item
                    TerrainSurface.AddItem(val, name, item);

                }
            }

            // Returns true once any level is set. toItem chains Extract with |, so every part is
            // read.
            return (item.symbology_.Level != null);
        }
        /// <summary>
        /// A new, empty surface is filled by reading the eight named parts of the instance in a
        /// fixed order.
        /// </summary>
        static public geometry.ieimport.IImportItem toItem(Bentley.ECObjects.Instance.IECInstance instance)
        {
            // create item
            var item = new TerrainSurface();

            // add points to item
            bool bResult = Extract(instance, TerrainSurface.BreaklinesName, item) |
            Extract(instance, TerrainSurface.ContoursName, item) |
            Extract(instance, TerrainSurface.HolesName, item) |
            Extract(instance, TerrainSurface.HullName, item) |
            Extract(instance, TerrainSurface.IslandsName, item) |
            Extract(instance, TerrainSurface.PointsName, item) |
            Extract(instance, TerrainSurface.SoftBreaklinesName, item) |
            Extract(instance, TerrainSurface.VoidsName, item);
            // The item is returned even when no part was found, in which case canImport returns
            // false.
            return item;
        }


        #endregion

        #region "private fields"
        //----------------------------------------
        // lines
        Dictionary<String, List<WPoint3d>> items_ = new Dictionary<String, List<WPoint3d>>();
        /// <summary>
        /// The readonly modifier on this line applies to symbology_, so the reference is fixed
        /// after construction while Extract still changes its Level.
        /// </summary>
        readonly
        // symbology
        symb.BaseSymb symbology_ = new symb.BaseSymb();
        #endregion
    }
}
