/*
 * Base for exported and imported geometry items: each carries an EC class name, a generated sync
 * id, names, notes and symbology, and fills EC instances and exchange-data objects from them.
 * Static conversion state shared by every item is set from the active model by one of the two
 * SetCurrentModel methods and then used by the toNet converters to turn metric points into model
 * units. The CreatePoint and CreateRoadPoint helpers keep metric values as they are.
 */
using System;

using Bentley.Geometry;
using Bentley.Geometry.Common;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

using Bentley.DgnPlatformNET;

using tps.ie;


namespace geometry
{
  public abstract partial class Item
  {
    /// <summary>
    /// Shared by all items; with the start value 1 and no origin, the toNet conversions leave
    /// coordinates unchanged until a model has been set.
    /// </summary>
    static double uors_ = 1;
    static ValueType origin_ = null;


    private string fieldName_;
    private IdValue id_;
    private string name_;
    private string shortName_;
    private string featureName_;
    private string notes_;
    private symb.BaseSymb symb_;


    public Item(string fieldName, string name, string shortName, string featureName)
    {
      fieldName_ = fieldName;
      // Every item gets a fresh id at construction; the SyncId setter can replace it later.
      id_ = new IdValue();
      id_.createNewId();
      name_ = name;
      shortName_ = shortName;
      featureName_ = featureName;
      notes_ = null;
      symb_ = null;
    }


    public Item()
    {
      fieldName_ = null;
      id_ = new IdValue();
      id_.createNewId();
      name_ = null;
      shortName_ = null;
      featureName_ = null;
      notes_ = null;
      symb_ = null;
    }


    public string Name
    {
      get { return name_; }
      set { name_ = value; }
    }

    public string ShortName
    {
      get { return shortName_; }
      set { shortName_ = value; }
    }

    public string FeatureName
    {
      get { return featureName_; }
      set { featureName_ = value; }
    }

    public string FieldName
    {
      get { return fieldName_; }
    }

    public string SyncId
    {
      get { return id_.Value; }
      set { id_.Value = value; }
    }

    public string Notes
    {
      get { return notes_; }
      set { notes_ = value; }
    }


    public Names Names
    {
      // Write-only; an invalid Names value is ignored and the current three names stay as they
      // were.
      set
      {
        if(value.IsValid)
        {
          name_ = value.Name;
          shortName_ = value.ShortName;
          featureName_ = value.FeatureName;
        }
      }
    }

    public symb.BaseSymb Symbology
    {
      get { return symb_; }
      set { symb_ = value; }
    }


    public Bentley.ECObjects.Schema.IECClass ieCclass(Bentley.ECObjects.Schema.IECSchema schema)
    {
      try
      {
        // Any exception from the lookup is logged and turns into null.
        return schema[fieldName_];
      }
      catch (Exception e)
      {
        icm.Log.Error(string.Format("An error occurred while trying get IECClass [Item]! [{0}]", e.ToString()));
      }
      return null;
    }


    static public double UorsPerMeter
    {
      get { return uors_; }
    }


    static public ValueType GlobarOrigin
    {
      get { return origin_; }
    }


    static public void SetCurrentModelConversionValues(ModelInfo modelInfo)
    {
      UnitDefinition unit_meter = UnitDefinition.GetStandardUnit(StandardUnit.MetricMeters);
      UnitDefinition unit_storage = modelInfo.GetStorageUnit();
      double ret = 0.0;
      // With UorPerStorage 1000 and a factor of 0.001 this method yields uors_ 1000, while the
      // Vision variant below yields 1,000,000.
      unit_meter.GetConversionFactorFrom(out ret, unit_storage);
      // UorPerStorage over the factor, divided again by UorPerStorage, leaves uors_ as the reciprocal
      // of the conversion factor.
      uors_ = (modelInfo.UorPerStorage / ret) / modelInfo.UorPerStorage;
      // The origin is kept untyped; toNetPoint applies it only when it is a GeometryNET point.
      origin_ = modelInfo.GetGlobalOrigin();
    }


    static public void SetCurrentModelConversionVisionValues(ModelInfo modelInfo)
    {
      UnitDefinition unit_meter = UnitDefinition.GetStandardUnit(StandardUnit.MetricMeters);
      UnitDefinition unit_storage = modelInfo.GetStorageUnit();

      double ret = 0.0;
      unit_meter.GetConversionFactorFrom(out ret, unit_storage);
      // Unlike the method above, the storage factor stays in: uors_ is UorPerStorage over the
      // conversion factor.
      uors_ = modelInfo.UorPerStorage / ret;
      origin_ = modelInfo.GetGlobalOrigin();

      return;
    }


    // new algorithm for exchanging coordinate between metric and UOR
    static public DPoint3d MetricToUor(DPoint3d p)
    {
      // Returns its input unchanged; scaling to model units happens only in the toNet helpers.
      return p;
    }


    static public double MetricToUor(double metricValue)
    {
      return metricValue;
    }


    static public void UpdateMetricToUor(ref DPoint3d p)
    {
      return;
    }


    static public wrapper.WPoint3d CreatePoint(ref DPoint3d point)
    {
      return CreatePoint(point.X, point.Y, point.Z);
    }


    /// <summary>
    /// Geometry values are metric, like the item's points, so no conversion is made.
    /// </summary>
    static public wrapper.WPoint3d CreatePoint(double x, double y, double z)
    {
      return new wrapper.WPoint3d(x, y, z);
    }


    /// <summary>
    /// Same as CreatePoint; road points get no extra handling.
    /// </summary>
    static public wrapper.WPoint3d CreateRoadPoint(DPoint3d point)
    {
      return CreatePoint(point.X, point.Y, point.Z);
    }


    static public Bentley.GeometryNET.DPoint3d CreateNetPoint(ref DPoint3d point)
    {
      return toNetPoint(ref point);
    }


    static public Bentley.GeometryNET.DVector3d CreateNetVector(ref Bentley.Geometry.DVector3d vec)
    {
      return toNetVector(ref vec);
    }


    static public Bentley.GeometryNET.DPoint3d CreateRoadNetPoint(ref DPoint3d point)
    {
      return toNetPoint(ref point);
    }


    static public Bentley.GeometryNET.DVector3d CreateRoadNetVector(ref Bentley.Geometry.DVector3d vec)
    {
      return toNetVector(ref vec);
    }


    /// <summary>
    /// Metres to UORs: scaled by uors_ and moved by the model's global origin (none until a model
    /// sets it). Vectors are only scaled. The road variants convert the same way.
    /// </summary>
    static Bentley.GeometryNET.DPoint3d toNetPoint(ref DPoint3d point)
    {
      // For (1,2,3) with uors_ 1000 and origin (10,0,0) the result is (1010,2000,3000).
      double x = point.X * uors_, y = point.Y * uors_, z = point.Z * uors_;
      if (origin_ is Bentley.GeometryNET.DPoint3d o) { x += o.X; y += o.Y; z += o.Z; }
      return new Bentley.GeometryNET.DPoint3d(x, y, z);
    }


    static Bentley.GeometryNET.DVector3d toNetVector(ref Bentley.Geometry.DVector3d vec)
    {
      // No origin offset here, since a vector is a direction and length, not a position.
      return new Bentley.GeometryNET.DVector3d(vec.X * uors_, vec.Y * uors_, vec.Z * uors_);
    }


    protected void InstanceSymbology(IGeometry geom)
    {
      // Notes are attached as extended data only for an existing geometry and non-empty notes.
      if((geom != null) && (notes_ != null) && (!string.IsNullOrEmpty(notes_)))
        geom.ExtendedDataValueSetter.Add("selvatro_notes", notes_);
    }


    public void Instance(IECInstance inst)
    {
      // Instance id and SyncId property both take the item's id, and SyncId is written
      // unconditionally, so the class must define it.
      inst.InstanceId = this.SyncId;
      inst["SyncId"].StringValue = this.SyncId;
      // Name is filled from name_; a property is written only
      // when the class defines it and the value is non-null.
      if((inst.ClassDefinition["Name"] != null) && (name_ != null))
      {
        inst["Name"].StringValue = name_;
      }
      if((inst.ClassDefinition["ShortName"] != null) && (shortName_ != null))
      {
        inst["ShortName"].StringValue = shortName_;
      }
      if((inst.ClassDefinition["FeatureName"] != null) && (featureName_ != null))
      {
        inst["FeatureName"].StringValue = featureName_;
      }
    }


    unsafe public void applySurfaceSymbology(DexSurface* cls, DexDrawDictionary* dict)
    {
      // Only area symbology applies to surfaces; any other kind, or none, leaves the surface as it
      // is.
      if(symb_ != null)
      {
        symb.AreaSymb area = symb_ as symb.AreaSymb;
        if(area != null)
        {
          // xu takes line properties, xv area ones.
          Module1.xu(cls, area.LineProperties());
          Module1.xv(cls, area.op_Implicit());
          ItemHelpers.setSurfaceLayer(cls, area, dict);
        }
      }
    }


    /// <summary>
    /// Puts the object on the exchange layer of the item's level (the default layer without one)
    /// and adds it to the dataset, which owns it from then on.
    /// </summary>
    unsafe protected void importObject(DexData* data, DexObject* obj)
    {
      // The layer is assigned first, so the object already sits on it when the dataset takes it.
      Module1.vv(obj, Module1.layerOf(Module1.alo(data), symb_), true);
      Module1.aeb(Module1.aln(data), obj);
    }
  }
}
