/*
 * Holds a single-line text label and converts it between three forms: the native exchange text
 * label (Import and the pointer-based toLabel), the platform's SingleLineText geometry (the other
 * toLabel), and an EC instance (exportItem). On export, ip2int packs the two insertion-point
 * indices into one justification number, and toLabel unpacks it. Rotation and style flags travel
 * as extended data under keys that exportItem writes and toLabel reads back. canImport also
 * governs export, so text, font and origin must all be set for either direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using wrapper;

namespace geometry
{
    public sealed class Label : Item, ieimport.IImportItem, ieexport.IExportItem
    {
        private const string field = "PointEntity3d";
        /// <summary>
        /// Also the fallback feature name and the base passed to createName when setNames receives
        /// a blank name.
        /// </summary>
        private const string feature = "Label";

        private WPoint3d origin_;

        private string text_;
        private string font_;
        private double characterXSize_;
        private double characterYSize_;
        private int insertionPointHorz_;
        private int insertionPointVert_;
        private double rotationAngle_;
        private bool bold_;
        private bool italic_;
        private bool underline_;
        private bool drawBox_;
        private bool opaque_;

        /// <summary>
        /// Packs two indices, each 0 to 2, into one value from -3 to 5. For example, left-bottom
        /// (0,0) gives 0+0-3 = -3, center-middle (1,1) gives 3+1-3 = 1, and right-top (2,2) gives
        /// 6+2-3 = 5. toLabel(SingleLineText) reverses this with (j + 3) % 3 and (j + 3) / 3.
        /// </summary>
        private static int ip2int(int hrz, int vert)
        {
            return (vert*3) + hrz - 3;
        }

        /// <summary>
        /// constructor of label
        /// </summary>
        public Label(string name, WPoint3d origin)
            : base(field, name, name, feature)
        {
            // Every formatting field starts empty or off; canImport stays false until text and
            // font are assigned.
            this.origin_ = origin;
            this.text_ = null;
            this.font_ = null;
            this.characterXSize_ = 0;
            this.characterYSize_ = 0;
            this.insertionPointHorz_ = 0;
            this.insertionPointVert_ = 0;
            this.rotationAngle_ = 0;
            this.bold_ = false;
            this.italic_ = false;
            this.underline_ = false;
            this.drawBox_ = false;
            this.opaque_ = false;
        }

        /// <summary>
        /// Leaves the origin null, so this label can be neither imported nor exported until Origin
        /// is set.
        /// </summary>
        public Label()
            : this(null, null)
        {
        }

        #region External Properties

        public WPoint3d Origin
        {
            get { return this.origin_; }
            set { this.origin_ = value; }
        }

        public string Text
        {
            get { return text_; }
            set { text_ = value; }
        }

        /// <summary>
        /// the font that this text uses
        /// </summary>
        public string Font
        {
            get { return font_; }
            set { font_ = value; }
        }

        /// <summary>
        /// The x size of the text box surrounding the text.  The
        /// origin of the textbox is the origin of the TextPrimitive.
        /// </summary>
        public double CharacterXSize
        {
            get { return characterXSize_; }
            set { characterXSize_ = value; }
        }

        /// <summary>
        /// The y size of the text box surrounding the text.  The
        /// origin of the textbox is the origin of the TextPrimitive.
        /// </summary>
        public double CharacterYSize
        {
            get { return characterYSize_; }
            set { characterYSize_ = value; }
        }

        /// <summary>
        /// horizontal alignment of the insertion point 
        /// 0 - left
        /// 1 - center
        /// 2 - right
        /// </summary>
        public int InsertionPointHorz
        {
            get { return insertionPointHorz_; }
            set { insertionPointHorz_ = value; }
        }

        /// <summary>
        /// the vertical alignment of the insertion point.
        /// 0 - bottom
        /// 1 - middle
        /// 2 - top 
        /// </summary>
        public int InsertionPointVert
        {
            get { return insertionPointVert_; }
            set { insertionPointVert_ = value; }
        }

        /// <summary>
        /// the amount that the text is rotated counter-clockwise from horizon.
        /// </summary>
        public double RotationAngle
        {
            get { return rotationAngle_; }
            set { rotationAngle_ = value; }
        }

        public bool Bold
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return bold_; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { bold_ = value; }
        }

        public bool Italic
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return italic_; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { italic_ = value; }
        }

        public bool Underline
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return underline_; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { underline_ = value; }
        }

        /// <summary>
        /// flag indicating whether a text box is drawn
        /// </summary>
        public bool DrawBox
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return drawBox_; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { drawBox_ = value; }
        }

        /// <summary>
        /// flag indicating whether a text box is opaque
        /// </summary>
        public bool Opaque
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return opaque_; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { opaque_ = value; }
        }
        #endregion

        #region Managed Interface

        #region ieimport.IImportItem Members
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport()
        {
            // All three must be set; canExport defers to this method, so the same rule holds in
            // both directions.
            return text_ != null &&
                   font_ != null &&
                   origin_ != null;
        }

        public void setNames(Names names)
        {
            this.Names = names;
            // Blanks are filled after the names are stored: a generated name built from "Label",
            // and the feature name "Label" itself.
            if (string.IsNullOrWhiteSpace(Name))
            {
                Name = Module1.createName(feature);
            }
            if (string.IsNullOrWhiteSpace(FeatureName))
            {
                FeatureName = feature;
            }
        }

        public void setNotes(string notes)
        {
            this.Notes = notes;
        }

        /// <summary>
        /// A text label; its height is the character height.
        /// </summary>
        public unsafe void Import(tps.ie.DexData* data)
        {
            // The native label is built field by field, with the temporary string s reused for the
            // text and then the font; only characterYSize_ is written, and characterXSize_ is not
            // read here.
            tps.ie.DexTextLabel* label = Module1.wz((tps.ie.DexTextLabel*)Module1.xb((ulong)sizeof(tps.ie.DexTextLabel)));
            tps_text.v s;
            Module1.wx(label, Module1.toNativeString(&s, text_));
            Module1.acj(&s);
            Module1.wy(label, Module1.toNativeString(&s, font_));
            Module1.acj(&s);
            tps.ie.DexStation st;
            Module1.ww(label, origin_.toStation(&st));
            Module1.aau(&st);
            tps.ie.DexTextLabel.TInsertionPoint ip;
            // Horizontal and vertical indices are passed separately here, not packed through
            // ip2int.
            ip.Horz = insertionPointHorz_;
            ip.Vert = insertionPointVert_;
            Module1.wu(label, &ip);
            Module1.wt(label, characterYSize_);
            Module1.wv(label, rotationAngle_);
            Module1.wo(label, bold_);
            Module1.wp(label, italic_);
            Module1.wq(label, underline_);
            Module1.wr(label, drawBox_);
            Module1.ws(label, opaque_);
            importObject(data, (tps.ie.DexObject*)label);
        }

        /// <summary>
        /// A label from an exchange text label: the text height sizes both character dimensions,
        /// and the level is that of its layer.
        /// </summary>
        public static unsafe Label toLabel(tps.ie.DexData* iedata, string name, tps.ie.DexTextLabel* t)
        {
            Label ret = new Label(name, WPoint3d.toPoint(Module1.wl(t)));
            tps.ie.DexTextLabel.TInsertionPoint ip;
            Module1.wj(t, &ip);
            ret.text_ = Module1.toManagedString((char**)Module1.wm(t));
            ret.font_ = Module1.toManagedString((char**)Module1.wn(t));
            ret.characterXSize_ = Module1.wi(t);
            ret.characterYSize_ = Module1.wi(t);
            ret.rotationAngle_ = Module1.wk(t);
            ret.insertionPointHorz_ = ip.Horz;
            ret.insertionPointVert_ = ip.Vert;
            ret.bold_ = Module1.wd(t);
            ret.italic_ = Module1.we(t);
            ret.underline_ = Module1.wf(t);
            ret.drawBox_ = Module1.wg(t);
            ret.opaque_ = Module1.wh(t);
            // A fresh BaseSymb filled from the native object and this exchange data set replaces
            // whatever symbology the new label had.
            ret.Symbology = new symb.BaseSymb();
            ret.Symbology.extract(Module1.abv((tps.ie.DexObject*)t, iedata, true));
            return ret;
        }

        /// <summary>
        /// Origin from the placement, character sizes from the text's width and height, insertion
        /// point from the justification (ip2int reversed), rotation and style flags from the
        /// extended data that exportItem writes.
        /// </summary>
        public static Label toLabel(SingleLineText text)
        {
            IPlacement placement = null;
            string str = null, font = null;
            double width = 0, height = 0;
            int justification = 0;
            text.GetSingleLineText(ref placement, ref str, ref font, ref width, ref height, ref justification);
            Bentley.Geometry.DPoint3d origin;
            Bentley.Geometry.DVector3d x, y;
            // Scale factors of 1 leave the vectors unscaled, and only the origin is kept, so
            // rotation is not taken from the placement but from extended data below.
            placement.GetScaledXYVectors(1, 1, out origin, out x, out y);

            // No name is given here; GetItems later calls setNames, which fills a blank name with
            // a generated one.
            Label ret = new Label(null, CreatePoint(ref origin));
            ret.text_ = str;
            ret.font_ = font;
            ret.characterXSize_ = width;
            ret.characterYSize_ = height;
            // Reverses ip2int for justification -3 to 5; for example, 4 gives horizontal (7 % 3) =
            // 1 and vertical (7 / 3) = 2, which is center-top.
            ret.insertionPointHorz_ = (justification + 3) % 3;
            ret.insertionPointVert_ = (justification + 3) / 3;
            // Each style value falls back to 0 or false when the geometry carries no such entry,
            // so text not written by exportItem comes in plain and unrotated.
            ret.rotationAngle_ = symb.ExtendedData.getDouble(text, "rotation_angle", 0);
            ret.bold_ = symb.ExtendedData.getBool(text, "bold", false);
            ret.italic_ = symb.ExtendedData.getBool(text, "italic", false);
            ret.underline_ = symb.ExtendedData.getBool(text, "underline", false);
            ret.drawBox_ = symb.ExtendedData.getBool(text, "drawbox", false);
            ret.opaque_ = symb.ExtendedData.getBool(text, "opaque", false);
            return ret;
        }
        #endregion

        #region ieexport.IExportItem Members

        [return: MarshalAs(UnmanagedType.U1)]
        public bool canExport()
        {
            return this.canImport();
        }

        public string levelName()
        {
            // Null when there is no symbology or no level; GC.KeepAlive keeps this object
            // reachable until the read has finished.
            string levelName = null;
            if (this.Symbology != null && this.Symbology.Level != null)
            {
                levelName = this.Symbology.Level.Name;
            }
            GC.KeepAlive(this);
            return levelName;
        }

        public void exportSymbology(IGeometry geom)
        {
            // The base item's instance symbology is applied first and unconditionally; the label's
            // own Symbology is applied on top only when both it and geom exist.
            this.InstanceSymbology(geom);

            if (null != geom &&
                null != this.Symbology)
            {
                this.Symbology.instance(geom);
                GC.KeepAlive(this);
            }
        }

        public Bentley.ECObjects.Schema.IECClass ecClass(IECSchema schema)
        {
            return this.ieCclass(schema);
        }

        //Creates a Instance for the ECObject.
        public List<IECInstance> exportItem(IECSchema schema, int levelid)
        {
            try
            {
                if (this.Symbology != null && this.Symbology.Level != null)
                {
                    // The caller's level id replaces the stored one before export; the cast wraps
                    // a negative id, so -1 becomes 4294967295.
                    this.Symbology.Level.Id = (uint)levelid;
                }
                
                // Throws if the schema lacks the class or Geometry is not a geometry value; the
                // catch turns that into a logged error and a null list.
                IECClass ecClass = schema[FieldName];

                IECInstance instance = ecClass.CreateInstance();

                this.Instance(instance);

                IECGeometryValue iecGeometry = (IECGeometryValue)instance["Geometry"];
                // Only the origin goes into the placement; rotation is stored separately as
                // extended data below, which is where toLabel reads it.
                var placement = new Bentley.Geometry.Common.PlacementZX(this.origin_.op_Implicit());
                iecGeometry.GeometryValue = Bentley.Geometry.Common.Factory.DefaultFactory.NewSingleLineText(placement, this.text_, this.font_, this.characterXSize_, this.characterYSize_, Label.ip2int(this.insertionPointHorz_, this.insertionPointVert_));

                // These keys must match the ones toLabel(SingleLineText) reads, or the values fall
                // back to their defaults when the label is read back in.
                iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("rotation_angle", this.rotationAngle_);
                iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("bold", this.bold_);
                iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("italic", this.italic_);
                iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("underline", this.underline_);
                iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("drawbox", this.drawBox_);
                iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("opaque", this.opaque_);

                // Symbology goes onto the finished text geometry. The returned list comes from
                // CreateInstances, which combines the instance with whatever AddECRelationInstance
                // builds for this item's SyncId.
                this.exportSymbology(iecGeometry.GeometryValue);
                var instances = GeometryAlgo.CreateInstances(instance, GeometryAlgo.AddECRelationInstance(this.SyncId, ecClass, instance, schema));

                GC.KeepAlive(this);

                return instances;
            }
            catch (Exception e)
            {
                icm.Log.Error(String.Format("Error while Export line! [{0}]", e.ToString()));
            }
            GC.KeepAlive(this);
            return null;
        }
        #endregion

        #endregion
    }
}
