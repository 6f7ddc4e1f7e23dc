/*
 * Command handlers and the extractors they drive. ExportHandler reads an exchange file through the
 * native loader and copies the seed file to the output path. It collects layers with
 * LevelExtractor and export items with the item, road and surface extractors, then writes
 * everything through the controller. ImportHandler goes the other way: it opens a drawing, turns
 * its instances into import items, pairs horizontal with vertical alignments by name in
 * Alignments, and writes the exchange data to the output file. In both handlers the loader is set
 * up before a try whose finally runs after all use of its data.
 */
using System;
using System.Collections.Generic;
using tps.ie;
using info;
using arg;

namespace handler
{
    struct HelpHandler : BaseHandler
    {
        static public bool Is(string arg)
        {
            // Exact, case-sensitive match against the two help flags; String.Compare ranks null
            // before any string, so a null argument is not taken as help.
            return String.Compare(arg, "-h") == 0 || String.Compare(arg, "--help") == 0;
        }

        /// <summary>
        /// Always reports success after printing the help text.
        /// </summary>
        public bool op_FunctionCall()
        {
            Help.Show();
            return true;
        }
    }

    public sealed class ExportHandler : FileHandler
    {
        public ExportHandler()
            : base()
        {

        }

        unsafe private DexFormat* getFormat()
        {
            DexFormat* format = Module1.act(Module1.acs(), format_id.FORMAT_ID.CIVIL_FORMAT_ID_EXPORT);
            GC.KeepAlive(this);
            return format;
        }

        #region Private function
        /// <summary>
        /// Any existing output is deleted first, because File.Copy without overwrite throws when
        /// the target already exists.
        /// </summary>
        void CreateOutputFile()
        {
            if (System.IO.File.Exists(ofile_))
                System.IO.File.Delete(ofile_);

            System.IO.File.Copy(info.Civil.FileSeed, ofile_);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// A missing input returns false and leaves any old output untouched; otherwise the output
        /// is reset to a copy of the seed.
        /// </summary>
        bool InitExport()
        {
            if (!System.IO.File.Exists(ifile_))
            {
                GC.KeepAlive(this);
                return false;
            }

            CreateOutputFile();
            // geometry.Repository takes the input path as its name before any item is exported.
            geometry.Repository.Name = ifile_;
            GC.KeepAlive(this);
            return true;
        }
        #endregion

        /// <summary>
        /// Reads the exchange file into items and levels and writes them to a fresh copy of the
        /// seed; the drawn elements are made as the instances are inserted. An error is logged and
        /// gives false; a missing input file leaves no output.
        /// </summary>
        protected sealed override unsafe bool DoExec()
        {
            try
            {
                // The access entry is recorded under the label Import, with both paths.
                icm.Log.Access("Import", ifile_, ofile_);
                // A false result means the input file is missing; the exception becomes the logged
                // false result below.
                if (!InitExport())
                    throw new ArgumentException(string.Format("File '{0}' doesn't exist", ifile_));

                // The loader is a stack value passed by address; the try that follows makes sure
                // the call in its finally runs once setup has been done.
                DexParsersLoader loader;
                Module1.acn(&loader);
                try
                {
                    DexData* data = Module1.acl(&loader);
                    tps_text.v path;
                    Module1.toNativeString(&path, ifile_);
                    // The native path string is used for the read, and acj runs on it before the
                    // result is checked, so it also runs when the read fails.
                    EDexResult r = Module1.aco(&loader, &path, getFormat(), data);
                    Module1.acj(&path);
                    if (r != EDexResult.Success)
                        throw new ArgumentException(string.Format("File '{0}' can't be read ({1})", ifile_, r));

                    DexDataset* ds = Module1.acu(data);
                    // Levels are extracted before the items, and the default level name is read
                    // from the same data.
                    LevelExtractor levels = new LevelExtractor(data);
                    levels.op_FunctionCall();
                    string defaultName = Module1.toManagedString((char**)Module1.acg(Module1.ace(data)));

                    // All three extractors append to this one list, so items are exported as plain
                    // items first, then alignments, then surfaces.
                    List<geometry.ieexport.IExportItem> items = new List<geometry.ieexport.IExportItem>();
                    new ItemExtractor(data, items, ds).op_FunctionCall();
                    new RoadExtractor(data, items, ds).op_FunctionCall();
                    new SurfaceExtractor(data, items, ds).op_FunctionCall();

                    // Disposing the controller at the end of the block closes its connection, even
                    // when the export throws.
                    using (icm.Controller ic = new icm.Controller())
                    {
                        if (!ic.open(ofile_))
                            throw new ArgumentException(string.Format("File '{0}' can't be opened", ofile_));
                        // Vision first, so that each inserted instance gets its element.
                        ic.initVision();
                        // exportTable must come before exportItems, because it fills the level map
                        // that getId uses to place each item.
                        ic.exportTable(levels.Levels, defaultName);
                        ic.exportItems(items);
                    }
                }
                finally
                {
                    Module1.acm(&loader);
                }
            }
            catch (Exception e)
            {
                // Any exception, including those thrown above for a missing, unreadable or
                // unopenable file, is logged with the input path and gives false.
                icm.Log.Error(string.Format("Error while importing data from '{0}' file. {1}", ifile_, e));
                GC.KeepAlive(this);
                return false;
            }
            GC.KeepAlive(this);
            return true;
        }
    }

    /// <summary>
    /// Base of the dataset extractors. It holds the shared output list and the native data and
    /// dataset pointers, and never frees the pointers.
    /// </summary>
    public class Extractor
    {
        private List<geometry.ieexport.IExportItem> items_;
        private unsafe DexDataset* ds_;
        private unsafe DexData* iedata_;

        public unsafe Extractor(DexData* iedata, List<geometry.ieexport.IExportItem> items, DexDataset* ds)
        {
            items_ = items;
            ds_    = ds;
            iedata_ = iedata;
        }

        /// <summary>
        /// The list can be replaced after construction; subclasses append to whichever list is
        /// current.
        /// </summary>
        public List<geometry.ieexport.IExportItem> Items
        {
            set
            {
                items_ = value;
            }

            get
            {
                return items_;
            }
        }

        public unsafe DexData* IeData
        {
            get
            {
                return iedata_;
            }
        }
        public unsafe tps.ie.DexDataset* Ds
        {
            get
            {
                return ds_;
            }
        }
    }

    public sealed class RoadExtractor : Extractor
    {
        public unsafe RoadExtractor(DexData* iedata, List<geometry.ieexport.IExportItem> items, DexDataset* ds)
            :base(iedata, items, ds)
        {

        }

        static private void AddVLine(value.VElem first, value.VElem mid, value.VElem last, geometry.ieexport.VAlignment val)
        {
            if (mid.PrevPoint != null)
                val.addItem(geometry.CurveLine.toLine(mid.PrevPoint, wrapper.WPoint3d.toPoint(mid)));
            else
                val.addItem(geometry.CurveLine.toLine(first, mid));
            last.PrevPoint = wrapper.WPoint3d.toPoint(mid);
        }

        /// <summary>
        /// The long sections are vertical intersection points joined by straight grades. At a
        /// parabola (over its length) or an arc (of its radius) the grade change is rounded between
        /// the tangent points on the grades to its neighbours; the last section ends the profile.
        /// </summary>
        unsafe static private void AddVItems(DexVerticalAlignment* v, geometry.ieexport.VAlignment val)
        {
            // First pass copies each long section's station, height, length, radius and type into
            // a managed list.
            List<value.VElem> elems = new List<value.VElem>();
            for (int k = 0; k < Module1.yn(v); ++k)
            {
                DexLongSection* ls = Module1.adm(v, k);
                elems.Add(new value.VElem(Module1.adl(ls, DexLongSection.ELSDataType.Station), Module1.adl(ls, DexLongSection.ELSDataType.Height),
                    Module1.adl(ls, DexLongSection.ELSDataType.Length), Module1.adl(ls, DexLongSection.ELSDataType.Radius), (int)Module1.adk(ls)));
            }

            // Starts at 1 because each element is handled as the middle point, with its
            // predecessor as the start; the first element only serves as a start.
            for (int k = 1; k < elems.Count; ++k)
            {
                // At the last element, last is mid itself, which forces a straight closing grade
                // whatever the element's type.
                value.VElem first = elems[k - 1], mid = elems[k], last = (k + 1 < elems.Count) ? elems[k + 1] : mid;
                if (mid == last || mid.Type == (int)DexLongSection.ELSType.Straight)
                {
                    AddVLine(first, mid, last, val);
                    continue;
                }

                // Grade angles in and out of the intersection point.
                double a0 = Math.Atan2(mid.Height - first.Height, mid.Station - first.Station);
                double a1 = Math.Atan2(last.Height - mid.Height, last.Station - mid.Station);
                // start is a new element for the tangent point where the curve begins. It takes
                // mid.PrevPoint, so the grade before the curve begins where the previous curve
                // ended.
                value.VElem start = new value.VElem(0, 0, 0, 0, (int)DexLongSection.ELSType.Straight);
                start.PrevPoint = mid.PrevPoint;
                wrapper.WPoint3d end;
                if (mid.Type == (int)DexLongSection.ELSType.Parabola)
                {
                    // Parabola tangent points lie half its length either side of the intersection
                    // station, on the grades in and out. Example: station 100, height 10, length
                    // 40 and an incoming grade of 2% give a start at station 80, height 9.6.
                    start.Station = mid.Station - mid.Length / 2;
                    start.Height = mid.Height - Math.Tan(a0) * mid.Length / 2;
                    end = new wrapper.WPoint3d(mid.Station + mid.Length / 2, mid.Height + Math.Tan(a1) * mid.Length / 2, 0);
                    // The grade from the previous point up to the curve's start is added before
                    // the curve itself.
                    AddVLine(first, start, mid, val);
                    // The parabola is given by its start, the intersection point as its middle
                    // point, and its end.
                    val.addItem(geometry.CurveParabola.toParabola(wrapper.WPoint3d.toPoint(start), wrapper.WPoint3d.toPoint(mid), end));
                }
                else
                {
                    // Tangent length R·tan(Δ/2); the centre lies above a sag (side 1), below a crest.
                    double t = mid.Radius * Math.Abs(Math.Tan((a1 - a0) / 2)), side = Math.Sign(a1 - a0);
                    // Example: a flat grade into one rising at 45 degrees with radius 100 gives Δ
                    // = π/4 and t = 100·tan(π/8) ≈ 41.4, so start lies 41.4 before the point at
                    // the same height.
                    start.Station = mid.Station - t * Math.Cos(a0);
                    start.Height = mid.Height - t * Math.Sin(a0);
                    end = new wrapper.WPoint3d(mid.Station + t * Math.Cos(a1), mid.Height + t * Math.Sin(a1), 0);
                    AddVLine(first, start, mid, val);
                    // The centre lies one radius from start, at right angles to the incoming grade
                    // on the side given by side. The start angle points from the centre back to
                    // start, and the sweep is the change in grade angle. In the example above the
                    // centre is 100 straight above start, the start angle is −π/2 and the sweep is
                    // π/4.
                    val.addItem(geometry.CurveArc.toArc(mid.Radius, start.Station - side * mid.Radius * Math.Sin(a0), start.Height + side * mid.Radius * Math.Cos(a0),
                        a0 - side * Math.PI / 2, a1 - a0));
                }
                // end becomes the start of the next grade through last.PrevPoint.
                last.PrevPoint = end;
            }
        }

        /// <summary>
        /// Adds the item and moves end and dir to the point and direction where it ends.
        /// </summary>
        static private void AddHItem(geometry.CurveItem item, geometry.ieexport.HAlignment hal, ref Bentley.Geometry.DPoint3d end, ref Bentley.Geometry.DVector3d dir)
        {
            hal.addItem(item);
            // The item's curve is rebuilt through the default factory to read its point and
            // tangent at fraction 1, which the next spiral starts from.
            end = Bentley.Geometry.Common.GeometryProxy.BoundedParametricCurveProxy(item.createCurve(Bentley.Geometry.Common.Factory.DefaultFactory)).PointAtFraction(1, out dir);
        }

        /// <summary>
        /// A curve about its centre from its start through Length / Radius radians, turning towards
        /// its end (away from it when the sweep passes half a turn), so no angle unit is assumed.
        /// </summary>
        unsafe static private geometry.CurveArc CreateArc(DexCurve* c)
        {
            wrapper.WPoint3d o = wrapper.WPoint3d.toPoint(Module1.zq(c, DexCurve.ECurvePositionType.Center));
            wrapper.WPoint3d s = wrapper.WPoint3d.toPoint(Module1.zq(c, DexCurve.ECurvePositionType.Start));
            wrapper.WPoint3d e = wrapper.WPoint3d.toPoint(Module1.zq(c, DexCurve.ECurvePositionType.End));
            // Arc length over radius gives the sweep in radians; for example, length 50 and radius
            // 100 give 0.5.
            double sweep = Module1.zr(c, DexCurve.ECurveDataType.Length) / Module1.zr(c, DexCurve.ECurveDataType.Radius);
            // The cross product of centre-to-start and centre-to-end is negative when the end lies
            // clockwise from the start. The sweep is then negated for a short arc and kept
            // positive for one over half a turn, which reaches that end by going the other way
            // round.
            if (((s.X - o.X) * (e.Y - o.Y) - (s.Y - o.Y) * (e.X - o.X) < 0) != (sweep > Math.PI))
                sweep = -sweep;

            geometry.CurveArc arc = new geometry.CurveArc();
            arc.Origin = o;
            arc.Radius = Module1.zr(c, DexCurve.ECurveDataType.Radius);
            arc.VecZ = new Bentley.Geometry.DVector3d(0, 0, 1);
            // VecX points from the centre to the start, so a start angle of zero puts the arc's
            // beginning on the start point.
            arc.VecX = new Bentley.Geometry.DVector3d(s.X - o.X, s.Y - o.Y, 0);
            arc.StartAngle = Bentley.Geometry.Angle.FromRadians(0);
            arc.SweepAngle = Bentley.Geometry.Angle.FromRadians(sweep);
            return arc;
        }

        /// <summary>
        /// A clothoid from start in direction dir; it turns by its length times its mean curvature,
        /// to the left for a positive side.
        /// </summary>
        unsafe static private geometry.CurveSpiral CreateSpiral(DexSpiral* s, Bentley.Geometry.DPoint3d start, Bentley.Geometry.DVector3d dir, double side)
        {
            geometry.CurveSpiral sp = new geometry.CurveSpiral();
            sp.StartRadius = Module1.zg(s, DexSpiral.ESpiralDataType.RadiusStart);
            sp.EndRadius = Module1.zg(s, DexSpiral.ESpiralDataType.RadiusEnd);
            sp.Length = Module1.zg(s, DexSpiral.ESpiralDataType.Length);
            // Any type other than a clothoid is marked Invalid.
            sp.SpiralType = (Module1.zh(s) == DexSpiral.ESpiralType.Clothoid) ? geometry.SpiralType.Clothoid : geometry.SpiralType.Invalid;
            sp.Origin = start;
            sp.VecZ = new Bentley.Geometry.DVector3d(0, 0, 1);
            sp.VecX = dir;
            sp.StartBearing = Bentley.Geometry.Angle.FromRadians(0);
            // Mean curvature is the average of the reciprocal start and end radii, and only the
            // sign of side is used. Example: length 60 with radii 200 and 400 gives
            // 60·(0.005+0.0025)/2 = 0.225 radians.
            sp.EndBearing = Bentley.Geometry.Angle.FromRadians(Math.Sign(side) * sp.Length * (1 / Math.Abs(sp.StartRadius) + 1 / Math.Abs(sp.EndRadius)) / 2);
            sp.ActiveStartFraction = 0;
            sp.ActiveEndFraction = 1;
            return sp;
        }

        /// <summary>
        /// The intersection points in order: line, spiral in, curve, spiral out. A spiral starts
        /// where the item before it ends and turns the way of its point's curve (without one, left
        /// when its turn flag is set).
        /// </summary>
        unsafe static private void AddHItems(DexHorizontalAlignment* h, geometry.ieexport.HAlignment hal)
        {
            // end and dir carry the running end point and tangent from item to item. Before the
            // first item they are the origin and the x axis, so a spiral that comes first starts
            // there.
            Bentley.Geometry.DPoint3d end = new Bentley.Geometry.DPoint3d();
            Bentley.Geometry.DVector3d dir = new Bentley.Geometry.DVector3d(1, 0, 0);
            for (int j = 0; j < Module1.ys(h); ++j)
            {
                DexIntersectionPoint* ip = (DexIntersectionPoint*)Module1.adr(h, j);
                DexLine2D* line = Module1.adq(ip);
                DexSpiral* sin = Module1.adn(ip), sout = Module1.adp(ip);
                // The arc is built first because the sign of its sweep sets the turn direction of
                // both spirals.
                geometry.CurveArc arc = (Module1.ado(ip) != null) ? CreateArc(Module1.ado(ip)) : null;
                if (line != null)
                    AddHItem(geometry.CurveLine.toLine(wrapper.WPoint3d.toPoint(Module1.aac(line, DexLine2D.ELinePositionType.Start)),
                        wrapper.WPoint3d.toPoint(Module1.aac(line, DexLine2D.ELinePositionType.End))), hal, ref end, ref dir);
                if (sin != null)
                    AddHItem(CreateSpiral(sin, end, dir, (arc != null) ? arc.SweepAngle.Radians : (Module1.zf(sin) ? 1 : -1)), hal, ref end, ref dir);
                if (arc != null)
                    AddHItem(arc, hal, ref end, ref dir);
                if (sout != null)
                    AddHItem(CreateSpiral(sout, end, dir, (arc != null) ? arc.SweepAngle.Radians : (Module1.zf(sout) ? 1 : -1)), hal, ref end, ref dir);
            }
        }

        /// <summary>
        /// Each alignment of the dataset becomes an alignment pair under a generated name (the
        /// library gives no name back), both halves on the alignment's layer.
        /// </summary>
        unsafe public void op_FunctionCall()
        {
            int count = Module1.adv(Ds, IDexStateInterface.ECurrentState.All);
            for (int i = 0; i < count; ++i)
            {
                DexAlignment* a = Module1.adu(Ds, i);
                string name = Module1.createName("Alignment");
                // Both halves share one symbology object, so they land on the same level.
                symb.BaseSymb symbology = new symb.BaseSymb();
                symbology.extract(Module1.aej(a));

                geometry.ieexport.Alignment alg = new geometry.ieexport.Alignment(name);
                DexHorizontalAlignment* h = (DexHorizontalAlignment*)Module1.adt(a, EDexAlignmentPartType.Horizontal);
                // A missing part leaves that half null; Alignment.exportItem exports whichever
                // halves exist.
                if (h != null)
                {
                    alg.HorAlignment = new geometry.ieexport.HAlignment(name, name);
                    alg.HorAlignment.Symbology = symbology;
                    AddHItems(h, alg.HorAlignment);
                }
                DexVerticalAlignment* v = (DexVerticalAlignment*)Module1.adt(a, EDexAlignmentPartType.Vertical);
                if (v != null)
                {
                    alg.VerAlignment = new geometry.ieexport.VAlignment(name, name);
                    alg.VerAlignment.Symbology = symbology;
                    AddVItems(v, alg.VerAlignment);
                }
                // The pair is added even when both halves are null, and its export then yields
                // null.
                Items.Add(alg);
            }
        }
    }

    public sealed partial class SurfaceExtractor : Extractor
    {
        public unsafe SurfaceExtractor(DexData* iedata, List<geometry.ieexport.IExportItem> items, DexDataset* ds)
			: base(iedata, items, ds)
        {

        }

        unsafe public void op_FunctionCall()
        {
            // Without an output list or a dataset nothing is extracted.
            if (Items == null || Ds == null)
                return;

            int surfacenum = Module1.adj(Ds);
            for (int i = 0; i < surfacenum; ++i)
            {
                DexSurface* sf = Module1.adi(Ds, i);
                // Surfaces for which yi gives zero or less are skipped.
                if (Module1.yi(sf) <= 0)
                    continue;

                CreateTriangleSurface(sf);
            }
        }

        /// <summary>
        /// The surface becomes a mesh on the level of its layer.
        /// </summary>
        unsafe private void CreateTriangleSurface(DexSurface* surface)
        {
            // Each surface gets a freshly generated name.
            geometry.MeshSurface m = geometry.MeshSurface.Init(Module1.createName("Surface"), surface);
            m.Symbology = new symb.BaseSymb();
            m.Symbology.extract(Module1.abv((DexObject*)surface, IeData, true));
            // The mesh is added only if it reports that it can export.
            if (m.canExport())
                Items.Add(m);
        }
    }

    public sealed class ItemExtractor : Extractor
    {
        public unsafe ItemExtractor(DexData* iedata, List<geometry.ieexport.IExportItem> items, DexDataset* ds)
            : base(iedata, items, ds)
        {

        }

        /// <summary>
        /// Dispatches on the kind of each dataset object: a design point is a point, a closed
        /// polyline or an area a polygon, a two-vertex polyline a line, any other polyline a line
        /// string, a text label a label; other kinds are skipped. Items that cannot export are left
        /// out.
        /// </summary>
        unsafe public void op_FunctionCall()
        {
            // The object count is read again on each pass of the loop.
            for (int i = 0; i < Module1.adf(Ds); ++i)
            {
                DexObject* o = Module1.ade(Ds, i);
                geometry.ieexport.IExportItem item = null;
                switch ((EDexObjectKind)o->Kind)
                {
                    case EDexObjectKind.DesignPoint:
                        item = geometry.Point.toPoint(IeData, (DexDesignPoint*)o);
                        break;
                    case EDexObjectKind.PolyLine:
                        DexPolyLine* pl = (DexPolyLine*)o;
                        // adc is tested before the vertex count, so a polyline that passes it
                        // becomes a polygon even when it has two vertices.
                        if (Module1.adc(pl))
                            item = geometry.Polygon.toPolygon(IeData, Module1.createName("polygon"), pl);
                        else if (Module1.xr(pl) == 2)
                            item = geometry.PolyLine.toLine(IeData, Module1.createName("line"), pl, 0, 1);
                        else
                            item = geometry.LineString.toLineString(IeData, Module1.createName("line_string"), pl);
                        break;
                    case EDexObjectKind.Area:
                        item = geometry.Polygon.toPolygon(IeData, Module1.createName("polygon"), (DexArea*)o);
                        break;
                    case EDexObjectKind.TextLabel:
                        item = geometry.Label.toLabel(IeData, Module1.createName("Label"), (DexTextLabel*)o);
                        break;
                }
                // Kinds not handled above leave item null and are skipped, just like items that
                // cannot export.
                if (item != null && item.canExport())
                    Items.Add(item);
            }
        }
    }

    /// <summary>
    /// Builds the name-to-layer map that ExportHandler passes to exportTable.
    /// </summary>
    public sealed class LevelExtractor
    {
        private unsafe DexData* ieData_;
        private Dictionary<string, layer.Layer> levels_;

        public unsafe LevelExtractor(DexData* ieData)
        {
            ieData_ = ieData;
            levels_ = new Dictionary<string, layer.Layer>();
        }

        public unsafe DexData* IeData
        {
            get
            {
                return ieData_;
            }
        }

        public Dictionary<string, layer.Layer> Levels
        {
            get
            {
                return levels_;
            }
        }

        /// <summary>
        /// One layer per exchange layer, with its visibility and its point, line and area
        /// symbology. An empty or repeated name is replaced by a generated "lev" name.
        /// </summary>
        unsafe public void op_FunctionCall()
        {
            DexDrawDictionary* dict = Module1.adb(ieData_);
            for (int i = 0; i < Module1.ada(dict); ++i)
            {
                DexLayer* l = Module1.acz(dict, i);
                string name = Module1.toManagedString((char**)Module1.acg(l));
                // A name already taken goes to the later layer as a generated one, so no layer
                // overwrites another. Example: layers named A, A and empty give A plus two
                // generated names.
                if (String.IsNullOrEmpty(name) || levels_.ContainsKey(name))
                    name = Module1.createName("lev");

                layer.Layer lay = new layer.Layer();
                lay.Name = name;
                lay.Display = Module1.acy(l);
                lay.PointSymb = new symb.PointSymb(l);
                lay.PolyLineSymb = new symb.PolyLineSymb(l);
                lay.AreaSymb = new symb.AreaSymb(l);
                // Each layer is stored under its final, unique name.
                levels_[name] = lay;
            }
            GC.KeepAlive(this);
        }
    }
}

namespace geometry.ieimport
{
    public sealed partial class Alignment : IDisposable
    {
        /// <summary>
        /// Managed halves as read from the drawing; Alignments sets at least one of them.
        /// </summary>
        private Halignment hal_;
        private Valignment val_;

        /// <summary>
        /// Native pointers are valid only during Import; release drops them without freeing
        /// anything.
        /// </summary>
        unsafe private DexData* data_;
        unsafe private DexHorizontalAlignment* dexhal_;
        unsafe private DexVerticalAlignment* dexval_;
        /// <summary>
        /// name_ starts as the key used by Alignments, and updateName may replace it with a part's
        /// own name.
        /// </summary>
        private string name_;
    	/// <summary>
    	/// After updateName runs, sync_id_ holds the original key.
    	/// </summary>
    	private string sync_id_;
	    private string sname_;

        unsafe private DexAlignment* al_;
        public unsafe Alignment(string name)
        {
            hal_  = null;
            val_  = null;
            data_ = null;
            dexhal_ = null;
            dexval_ = null;
            name_   = name;
            sync_id_ = null;
            sname_   = null;

            al_      = null;
        }

        public Halignment HorAlignment
        {
            set
            {
                hal_ = value;
            }

            get
            {
                return hal_;
            }
        }

        public Valignment VerAlignment
        {
            set
            {
                val_ = value;
            }

            get
            {
                return val_;
            }
        }

        unsafe private void addAligment(DexAlignment* al, IDexAlignmentPart* aligment)
        {
            // A null part is ignored; otherwise both calls are made with the part.
            if (aligment != null)
            {
                Module1.aen(Module1.aem(data_), aligment);
                Module1.ael(al, aligment);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The horizontal part's name wins when present. The vertical name is used only when there
        /// is no named horizontal part, and with neither, name_ keeps the key.
        /// </summary>
        private void updateName()
        {
            sync_id_ = name_;

            if (hal_ != null && hal_.Name != null)
            {
                name_ = hal_.Name;
                GC.KeepAlive(this);
                return;
            }

            if (val_ != null && (val_.Name != null))
                name_ = val_.Name;
            GC.KeepAlive(this);
        }

        unsafe public void addAligments()
        {
            // The alignment is handed over only when the data has none of this name yet, so one
            // reused in Import is not added twice.
            if (currentAligment() == null)
                Module1.aeb(Module1.aln(data_), al_);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The data's alignment of this name, or null.
        /// </summary>
        unsafe private DexAlignment* currentAligment()
        {
            tps_text.v name;
            // The native copy of the name goes to acj right after the lookup, before the result is
            // returned.
            DexAlignment* results = Module1.aeo(Module1.aln(data_), Module1.toNativeString(&name, name_));
            Module1.acj(&name);
            GC.KeepAlive(this);
            return results;
        }

        /// <summary>
        /// The alignment and its parts belong to the exchange data once added (they are freed with
        /// the loader), so only the references are dropped.
        /// </summary>
        unsafe private void release()
        {
            dexhal_ = null;
            dexval_ = null;
            al_ = null;
            data_ = null;
        }

        /// <summary>
        /// The horizontal part takes the lines, arcs and spirals in order. The vertical part holds
        /// the vertical intersection points: the start of a grade that follows a grade (or starts
        /// the profile), a parabola at its intersection point, an arc where the grades on either
        /// side of it meet, and the end of the last grade. The alignment goes on the layer of its
        /// level.
        /// </summary>
        unsafe public void Import(DexData* data)
        {
            data_ = data;
            // updateName must run before the lookup, because currentAligment searches by name_.
            updateName();
            al_ = currentAligment();
            // An alignment of the same name already in the data is reused; otherwise a new one is
            // made through aer and aep.
            if (al_ == null)
                al_ = Module1.aep((DexAlignment*)Module1.aer((ulong)sizeof(DexAlignment)));

            if (hal_ != null)
            {
                dexhal_ = Module1.yu((DexHorizontalAlignment*)Module1.yw((ulong)sizeof(DexHorizontalAlignment)));
                // Items other than lines, arcs and spirals are skipped.
                foreach (CurveItem item in hal_.Items)
                {
                    if (item is CurveLine line)
                        Module1.yt(dexhal_, (IDexAlignmentObjInterface*)line.createDexLine());
                    else if (item is CurveArc arc)
                        Module1.yt(dexhal_, (IDexAlignmentObjInterface*)arc.createDexCurve());
                    else if (item is CurveSpiral spiral)
                        Module1.yt(dexhal_, (IDexAlignmentObjInterface*)spiral.createDexSpiral());
                }
                addAligment(al_, (IDexAlignmentPart*)dexhal_);
            }

            if (val_ != null)
            {
                // The vertical part has no constructor: its allocator returns it built.
                dexval_ = (DexVerticalAlignment*)Module1.yr((ulong)sizeof(DexVerticalAlignment));
                // grade keeps the last straight seen, which is needed when an arc lies between it
                // and the next straight.
                CurveLine grade = null;
                CurveItem prev = null;
                foreach (CurveItem item in val_.Items)
                {
                    if (item is CurveLine line)
                    {
                        // Example: line, arc, line, parabola, line write the first line's start,
                        // one arc point from the first two lines, the parabola, and then the last
                        // line's end; the third line writes nothing after the parabola.
                        if (prev is CurveArc arc)
                            Module1.yp(dexval_, arc.createVerDexArc(grade, line));
                        else if (!(prev is CurveParabola))
                            Module1.yp(dexval_, line.createVerDexLine(line.Start));
                        grade = line;
                    }
                    else if (item is CurveParabola parabola)
                        Module1.yp(dexval_, parabola.createVerDexParabola());
                    prev = item;
                }
                // The end point is written only when the profile ends in a straight.
                if (prev is CurveLine last)
                    Module1.yp(dexval_, last.createLastVLine());
                addAligment(al_, (IDexAlignmentPart*)dexval_);
            }

            // The layer comes from the horizontal part's symbology, or from the vertical one when
            // there is no horizontal part.
            Module1.aek(al_, Module1.layerOf(Module1.alo(data), hal_ != null ? hal_.Symbology : val_.Symbology));
            addAligments();
            GC.KeepAlive(this);
        }

        protected void Dispose(Boolean disposing)
        {
            // Disposing only drops the native references; nothing is freed here.
            if (disposing) release();
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Pairs horizontal and vertical parts under a shared name, with one Alignment per name.
    /// </summary>
    public sealed class Alignments
    {
        private Dictionary<string, Alignment> aligns_;

        public Alignments()
        {
            aligns_ = new Dictionary<string, Alignment>();
        }

        public Alignment op_Subscript(string index)
        {
            // An unknown name throws KeyNotFoundException, as the Dictionary indexer does.
            Alignment results = aligns_[index];
            GC.KeepAlive(this);
            return results;
        }

        public string getName<T> (T alg) where T:BaseAlignment
        {
            string results;
            // The related item's SyncId is preferred, so a part related to another is filed under
            // that other's id; otherwise its own SyncId is used.
            if (alg.RelationItem != null && alg.RelationItem.SyncId != null)
                results = alg.RelationItem.SyncId;
            else
                results = alg.SyncId;
            GC.KeepAlive(this);
            return results;
        }

        public void Add(Valignment alg)
        {
            if (alg == null)
                return;

            string name = getName<Valignment>(alg);
            // A second part of the same kind under one name replaces the first one.
            if (aligns_.ContainsKey(name))
            {
                aligns_[name].VerAlignment = alg;
                GC.KeepAlive(this);
            }
            else
            {
                Alignment item = new Alignment(name);
                item.VerAlignment = alg;
                aligns_[name] = item;
                GC.KeepAlive(this);
            }
        }

        public void Add(Halignment alg)
        {
            if (alg == null)
                return;

            string name = getName<Halignment>(alg);
            if (aligns_.ContainsKey(name))
            {
                aligns_[name].HorAlignment = alg;
                GC.KeepAlive(this);
            }
            else
            {
                Alignment item = new Alignment(name);
                item.HorAlignment = alg;
                aligns_[name] = item;
                GC.KeepAlive(this);
            }
        }

        unsafe public void Import(DexData* data)
        {
            // All pairs write into the same data.
            foreach (Alignment item in aligns_.Values)
                item.Import(data);
            GC.KeepAlive(this);
        }
    }
}

namespace handler
{
    public sealed class ImportHandler : FileHandler
    {
        /// <summary>
        /// Collects alignment parts from the whole item list, so no part is imported before its
        /// partner has been seen.
        /// </summary>
        private geometry.ieimport.Alignments algns_ = new geometry.ieimport.Alignments();

        public ImportHandler()
            : base()
        {

        }

        /// <summary>
        /// Reads the drawing's levels and items into exchange data and writes it to the output
        /// file; horizontal and vertical alignments are paired before they are imported. An error is
        /// logged and gives false; a missing input file leaves no output.
        /// </summary>
        protected sealed override unsafe bool DoExec()
        {
            try
            {
                icm.Log.Access("Export", ifile_, ofile_);
                if (!System.IO.File.Exists(ifile_))
                    throw new ArgumentException(string.Format("File '{0}' doesn't exist", ifile_));

                using (icm.Controller ic = new icm.Controller())
                {
                    // The input drawing is opened here, and the controller's dispose closes it
                    // after the exchange file has been written.
                    if (!ic.open(ifile_))
                        throw new ArgumentException(string.Format("File '{0}' can't be opened", ifile_));

                    DexParsersLoader loader;
                    Module1.acn(&loader);
                    try
                    {
                        DexData* data = Module1.acl(&loader);
                        // Distances are written in metres, angles in degrees.
                        DexJobInfo job;
                        Module1.aew(&job);
                        Module1.aes(&job, EAngleUnits.Degrees);
                        Module1.aet(&job, EDistUnits.Meters);
                        // The job settings are applied to the data before any item is imported.
                        Module1.adz(data, &job);
                        Module1.aev(&job);

                        // importItems gives null for a drawing with no instances; then only the
                        // alignment step runs, with nothing in it.
                        List<geometry.ieimport.IImportItem> items = ic.importItems(Module1.buildDrawDictionary(ic, &loader));
                        if (items != null)
                        {
                            foreach (geometry.ieimport.IImportItem item in items)
                            {
                                if (!item.canImport())
                                    continue;
                                // Alignment parts are held back for pairing, while every other
                                // importable item writes itself into the data at once.
                                if (item is geometry.ieimport.Halignment hal)
                                    algns_.Add(hal);
                                else if (item is geometry.ieimport.Valignment val)
                                    algns_.Add(val);
                                else
                                    item.Import(data);
                            }
                        }
                        // Paired alignments are imported only after all items have been seen, so
                        // both halves of each pair are known.
                        algns_.Import(data);

                        tps_text.v path;
                        // Written with the same export format id that ExportHandler uses for
                        // reading.
                        EDexResult r = Module1.adx(&loader, Module1.toNativeString(&path, ofile_), Module1.act(Module1.acs(), format_id.FORMAT_ID.CIVIL_FORMAT_ID_EXPORT), data);
                        Module1.acj(&path);
                        if (r != EDexResult.Success)
                            throw new ArgumentException(string.Format("File '{0}' can't be written ({1})", ofile_, r));
                    }
                    finally
                    {
                        Module1.acm(&loader);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged against the output path and gives false; the finally and
                // using blocks have already run by then.
                icm.Log.Error(string.Format("Error while exporting data to '{0}' file. {1}", ofile_, e));
                GC.KeepAlive(this);
                return false;
            }
            GC.KeepAlive(this);
            return true;
        }
    }
}
