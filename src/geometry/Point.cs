/*
 * Represents a single named 3D point item moving between the exchange dataset and EC instances.
 * Import writes it as a design point whose station carries coordinates and name, while toPoint and
 * toItem build items from design points or platform coordinates. exportItem produces a point
 * instance with coordinate geometry plus a relationship to the source repository.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.Geometry;
using Bentley.Geometry.Common;

using geometry.ieexport;
using geometry.ieimport;

using geometry;
using symb;


namespace geometry
{
  public sealed class Point : Item, IExportItem, IImportItem
  {
    /// <summary>
    /// Name of the EC class looked up in the schema; feature is the default feature name filled in
    /// by setNames.
    /// </summary>
    private const string field = "PointEntity3d";
    private const string feature = "Point";

    private wrapper.WPoint3d point_;


    public Point(string name, wrapper.WPoint3d point)
      : base(field, name, name, feature)
    {
      point_ = point;
    }


    public Point(wrapper.WPoint3d point)
      : this(string.Empty, point)
    {
    }


    /// <summary>
    /// No point, so canImport and canExport return false until XYZPoint is set.
    /// </summary>
    public Point()
      : this(string.Empty, null)
    {
    }


    public wrapper.WPoint3d XYZPoint
    {
      set { point_ = value; }
      get { return point_; }
    }


    public bool canImport()
    {
      if(point_ == null)
        return false;
      return true;
    }


    public void setNames(Names names)
    {
      // Names is applied first, then a blank name or feature name is filled; an invalid Names
      // leaves earlier values to be checked.
      Names = names;

      if(string.IsNullOrWhiteSpace(Name))
        Name = Module1.createName("point");
      if(string.IsNullOrWhiteSpace(FeatureName))
        FeatureName = feature;
    }


    public void setNotes(string notes)
    {
      Notes = notes;
    }


    /// <summary>
    /// A design point whose station holds the coordinates and the name.
    /// </summary>
    unsafe public void Import(tps.ie.DexData* data)
    {
      tps.ie.DexStation st;
      // st is a stack value constructed by toStation; it is destroyed with aau only after it has
      // been passed to the design point.
      point_.toStation(&st);
      tps_text.v name;
      Module1.aeu(Module1.aae(&st), Module1.toNativeString(&name, Name));
      Module1.acj(&name);
      tps.ie.DexDesignPoint* dp = Module1.aag((tps.ie.DexDesignPoint*)Module1.aai((ulong)sizeof(tps.ie.DexDesignPoint)));
      Module1.aaf(dp, &st);
      Module1.aau(&st);
      importObject(data, (tps.ie.DexObject*)dp);
    }


    static public IImportItem toItem(Coordinate coo)
    {
      if(coo == null)
        return null;

      DPoint3d point = new DPoint3d(0, 0, 0);
      coo.GetCoordinate(out point);
      // The coordinate is used as is, in metres, without origin or unit scaling.
      return new Point(CreatePoint(ref point));
    }


    /// <summary>
    /// Name and coordinates come from the design point's station; an unnamed one gets a generated
    /// name.
    /// </summary>
    unsafe static public Point toPoint(tps.ie.DexData* iedata, tps.ie.DexDesignPoint* dp)
    {
      tps.ie.DexStation* st = Module1.aaj(dp);
      string name = Module1.toManagedString((char**)Module1.aae(st));
      if(string.IsNullOrEmpty(name))
        name = Module1.createName("point");
      Point ret = new Point(name, wrapper.WPoint3d.toPoint(st));
      // Symbology is read from both the dataset and the design point.
      ret.Symbology = new PointSymb(iedata, dp);
      return ret;
    }


    public bool canExport()
    {
      return this.canImport();
    }


    public void exportSymbology(IGeometry geom)
    {
      InstanceSymbology(geom);
      if(geom != null && Symbology != null)
        Symbology.instance(geom);
    }


    public IECClass ecClass(IECSchema schema)
    {
      return ieCclass(schema);
    }


    public string levelName()
    {
      return (Symbology != null && Symbology.Level != null) ? Symbology.Level.Name : null;
    }


    public List<IECInstance> exportItem(IECSchema schema, int levelid)
    {
      try
      {
        // The given level id overrides the stored one before export.
        if(Symbology != null && Symbology.Level != null)
          Symbology.Level.Id = (uint)levelid;

        IECClass eclass = schema[FieldName];
        IECInstance instance = eclass.CreateInstance();
        Instance(instance);

        IECGeometryValue geom = instance["Geometry"] as IECGeometryValue;
        DPoint3d point = this.point_.op_Implicit();
        geom.GeometryValue = Factory.DefaultFactory.NewCoordinate(point);
        exportSymbology(geom.GeometryValue);
        // The list holds the point instance and its relationship to the repository; the second
        // entry is null when the schema has no matching relationship class.
        return GeometryAlgo.CreateInstances(instance, GeometryAlgo.AddECRelationInstance(SyncId, eclass, instance, schema));
      }
      catch(Exception e)
      {
        // Any failure, such as an unset point or an unusable class, is logged and returns null
        // instead of a list.
        icm.Log.Error(string.Format("An error is occurred as running instanceData function [Point]! [{0}]", e.ToString()));
      }
      return null;
    }
  }
}
