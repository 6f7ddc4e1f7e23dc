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
    /// <summary>
    /// A text label placed at a single point, carried as a PointEntity3d field with feature name
    /// "Label", that can be both imported and exported.
    /// </summary>
    public sealed class Label : Item, ieimport.IImportItem, ieexport.IExportItem
    {
        private const string field = "PointEntity3d";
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
        /// Folds the two 0..2 alignments into one index, vertical major: e.g. left-bottom (0,0)
        /// gives -3, center-middle (1,1) gives 1, right-top (2,2) gives 5. Results run from -3 to
        /// 5, so the offset of 3 makes middle row values 0..2.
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
        /// Passes null name and origin, so a label built this way fails canImport until Origin,
        /// Text and Font are all set.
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
        /// <summary>
        /// Text, font and origin are all required, because exportItem dereferences the origin and
        /// hands text and font to the text factory.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport()
        {
            return text_ != null &&
                   font_ != null &&
                   origin_ != null;
        }

        /// <summary>
        /// Replaces all names at once, then fills a blank name with a generated one and a blank
        /// feature name with "Label", so neither is left empty after import.
        /// </summary>
        public void setNames(Names names)
        {
            this.Names = names;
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

        public unsafe void Import(tps.ie.DexData* data)
        {
            throw new NotImplementedException();
        }

        public static Label toLabel(SingleLineText text)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ieexport.IExportItem Members

        /// <summary>
        /// Export uses exactly the same preconditions as import.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canExport()
        {
            return this.canImport();
        }

        public string levelName()
        {
            string levelName = null;
            if (this.Symbology != null && this.Symbology.Level != null)
            {
                levelName = this.Symbology.Level.Name;
            }
            // Keeps this object reachable until the symbology has been read, since the members
            // here are called through the marshalling boundary.
            GC.KeepAlive(this);
            return levelName;
        }

        public void exportSymbology(IGeometry geom)
        {
            // The base symbology is applied first, and this label's own symbology is written over
            // it afterwards.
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
                // The level id passed in overrides whatever id the level already carried, before
                // symbology is written onto the geometry.
                if (this.Symbology != null && this.Symbology.Level != null)
                {
                    this.Symbology.Level.Id = (uint)levelid;
                }
                
                IECClass ecClass = schema[FieldName];

                IECInstance instance = ecClass.CreateInstance();

                this.Instance(instance);

                IECGeometryValue iecGeometry = (IECGeometryValue)instance["Geometry"];
                var placement = new Bentley.Geometry.Common.PlacementZX(this.origin_.op_Implicit());
                // The justification argument is the combined index produced by ip2int, not either
                // alignment on its own.
                iecGeometry.GeometryValue = (Bentley.Geometry.Common.IGeometry)Bentley.Geometry.Common.Factory.DefaultFactory.NewSingleLineText(placement, this.text_, this.font_, this.characterXSize_, this.characterYSize_, Label.ip2int(this.insertionPointHorz_, this.insertionPointVert_));

                {
                    // Rotation and the five style flags have no slot in the text factory call, so
                    // they travel as extended data keyed by these names; importers must read the
                    // same keys.
                    double local_dValue = this.rotationAngle_;
                    iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("rotation_angle", local_dValue);
                }
                {
                    bool local_bValue = this.bold_;
                    iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("bold", local_bValue);
                }
                {
                    bool local_bValue = this.italic_;
                    iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("italic", local_bValue);
                }
                {
                    bool local_bValue = this.underline_;
                    iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("underline", local_bValue);
                }
                {
                    bool local_bValue = this.drawBox_;
                    iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("drawbox", local_bValue);
                }
                {
                    bool local_bValue = this.opaque_;
                    iecGeometry.GeometryValue.ExtendedDataValueSetter.Add("opaque", local_bValue);
                }

                // Must follow the geometry assignment so that symbology lands on the new text
                // geometry.
                this.exportSymbology(iecGeometry.GeometryValue);
                IECRelationshipInstance schemares = GeometryAlgo.AddECRelationInstance(this.SyncId, ecClass, instance, schema);
                var instances = GeometryAlgo.CreateInstances(instance, schemares);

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
