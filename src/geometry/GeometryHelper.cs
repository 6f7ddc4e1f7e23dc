/*
 * Turns an EC instance into an importable item. GetItems is the entry point: a terrain-surface
 * class goes through the group path, and any other instance has its Geometry property dispatched
 * by runtime type in GetElement. There a profile or alignment class can turn line segments, line
 * strings and curve chains into vertical or horizontal alignments. Symbology and notes are then
 * taken from the same geometry, and names from the instance's own name properties. Conversion
 * failures are written to the console and yield null rather than propagating.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace geometry
{
  struct GeometryHelper
  {
    [return:MarshalAs(UnmanagedType.U1)]
    private static bool IsTerrainSurface(string name)
    {
      // Exact, case-sensitive comparison, unlike IsGroup, which upper-cases the class name first.
      return name == "TERRAINSURFACE";
    }

    [return:MarshalAs(UnmanagedType.U1)]
    private static bool IsGroup(IECInstance instance)
    {
      // Despite the name, only the terrain-surface class counts as a group; the name is
      // upper-cased, so "TerrainSurface" matches as well.
      return instance.ClassDefinition.Name.ToUpper() == "TERRAINSURFACE";
    }

    private  static void SetSymbology(IGeometry geometry,ieimport.IImportItem item)
    {
      // Either may be null here because GetElement returns null for groups and unknown types; in
      // that case nothing is set.
      if (item != null && geometry != null)
      {
        // Checks run in order and the first match returns, so each item gets exactly one
        // symbology.
        Point point = item as Point;
        if (point != null)
        {
          point.Symbology = new symb.PointSymb(geometry);
          return;
        }

        PolyLine polyLine = item as PolyLine;
        if( polyLine != null)
        {
          polyLine.Symbology = new symb.PolyLineSymb(geometry);
          return;
        }

        Polygon polygon = item as Polygon;
        if (polygon != null)
        {
          polygon.Symbology = new symb.AreaSymb(geometry);
          return;
        }

        // Any other Item gets a line symbology whose only value taken from the geometry is its
        // level; importable types that are not Items are left without symbology.
        Item it = item as Item;
        if (it != null)
        {
          symb.Level level = new symb.Level(geometry);
          it.Symbology = new symb.PolyLineSymb();
          it.Symbology.Level = level;
        }
      }
    }

    private static void SetNotes(IGeometry geometry, ieimport.IImportItem item)
    {
      if (item != null && geometry != null)
      {
        // The notes come from the geometry's extended data under a fixed key; what getString
        // yields when that key is absent is decided there.
        item.setNotes(symb.ExtendedData.getString(geometry, "selvatro_notes"));
      }
    }

    private static Names ExtractNames(IECInstance instance)
    {
      // Each name is copied only if the class defines that property, so an instance lacking, say,
      // ShortName leaves that field at its Names default.
      Names names = new Names();

      if (instance.ClassDefinition["Name"] != null)
      {
        names.Name = instance["Name"].StringValue;
      }

      if (instance.ClassDefinition["ShortName"] != null)
      {
        names.ShortName = instance["ShortName"].StringValue;
      }

      if (instance.ClassDefinition["FeatureName"] != null)
      {
        names.FeatureName = instance["FeatureName"].StringValue;
      }

      return names;
    }

    private static geometry.ieimport.IImportItem SegmentToAlignment(IECClass ieclass,LineSegment cls, relation.Item item)
    {
      // The profile test runs first; a class that is neither returns null, which GetElement reads
      // as "use the plain line item instead".
      if (relation.Relations.isProfile(ieclass))
      {
        return ieimport.Valignment.toItem(cls, item);
      }
      else if (relation.Relations.isAlignment(ieclass))
      {
        return ieimport.Halignment.toItem(cls, item);
      }

      return null;
    }

    private static geometry.ieimport.IImportItem StringToAlignment(IECClass ieclass, Bentley.Geometry.Common.LineString cls, relation.Item item)
    {
      if (relation.Relations.isProfile(ieclass))
      {
        return ieimport.Valignment.toItem(cls, item);
      }
      else if (relation.Relations.isAlignment(ieclass))
      {
        return ieimport.Halignment.toItem(cls, item);
      }

      return null;
    }

    /// <summary>
    /// Same profile-then-alignment rule as SegmentToAlignment, applied to a curve chain.
    /// </summary>
    private static geometry.ieimport.IImportItem ChainToAlignment(IECClass ieclass, CurveChain cls, relation.Item item)
    {
      if (relation.Relations.isProfile(ieclass))
      {
        return ieimport.Valignment.toItem(cls, item);
      }
      else if (relation.Relations.isAlignment(ieclass))
      {
        return ieimport.Halignment.toItem(cls, item);
      }

      return null;
    }

    private static geometry.ieimport.IImportItem GetGroupElement(IECInstance instance)
    {
      // Repeats the IsGroup test, so GetItems only reaches here with a terrain surface, but a call
      // with any other class returns null.
      if (instance.ClassDefinition.Name.ToUpper() == "TERRAINSURFACE")
      {
        return TerrainSurface.toItem(instance);
      }
      return null;
    }

    private static geometry.ieimport.IImportItem GetElement(IECClass ieclass,relation.Item item,IGeometry geometry)
    {
      try
      {
        // The tests run in a fixed order and the first matching type returns; a line segment, line
        // string or curve chain becomes an alignment only for a profile or alignment class,
        // otherwise a plain line item.
        Coordinate coordinate = geometry as Coordinate;
        if (coordinate != null)
        {
          return Point.toItem(coordinate);
        }

        Bentley.Geometry.Common.Polygon polygon = geometry as Bentley.Geometry.Common.Polygon;
        if (polygon != null)
        {
          return Polygon.toItem(polygon);
        }

        LineSegment lineSegment = geometry as LineSegment;
        if (lineSegment != null)
        {
          var result = SegmentToAlignment(ieclass, lineSegment, item);
          return null != result ? result : PolyLine.toItem(lineSegment);
        }

        Bentley.Geometry.Common.LineString lineString = geometry as Bentley.Geometry.Common.LineString;
        if (lineString != null)
        {
          var result = StringToAlignment(ieclass, lineString, item);
          return null != result ? result : LineString.toItem(lineString);
        }

        CurveChain curveChain = geometry as CurveChain;
        if (curveChain != null)
        {
          var result = ChainToAlignment(ieclass, curveChain, item);
          return null != result ? result : LineString.toItem(curveChain);
        }

        IndexedMesh indexedMesh = geometry as IndexedMesh;
        if (indexedMesh != null)
        {
          return MeshSurface.toItem(indexedMesh);
        }

        Bentley.Geometry.Common.CircularArc arc = geometry as Bentley.Geometry.Common.CircularArc;
        if (arc != null)
        {
          return CircularArc.toItem(arc);
        }

        // Spirals and B-spline curves both go through PolyLineProxy rather than having their own
        // item type.
        TransitionSpiral spiral = geometry as TransitionSpiral;
        if (spiral != null)
        {
          return PolyLineProxy.toItem(spiral);
        }

        BsplineCurve bsplineCurve = geometry as BsplineCurve;
        if (bsplineCurve != null)
        {
          return PolyLineProxy.toItem(bsplineCurve);
        }

        SingleLineText text = geometry as SingleLineText;
        if (text != null)
        {
          return Label.toLabel(text);
        }

        // A bare group geometry produces no item, so GetItems returns null for it as well.
        Bentley.Geometry.Common.Group group = geometry as Bentley.Geometry.Common.Group;
        if (group != null)
        {
          return null;
        }

        Bentley.Geometry.Common.SurfacePatch surfacePatch = geometry as Bentley.Geometry.Common.SurfacePatch;
        if (surfacePatch != null)
        {
          return SurfacePatch.toItem(surfacePatch);
        }

        // Unknown types throw so they reach the catch below; that catch also absorbs exceptions
        // from any toItem call above, turning each into a console message and a null result.
        throw new Exception("GetElementForGeometry - Element not yet implemented:" + geometry.GetType().ToString());
      }
      catch (Exception e)
      {
        Console.WriteLine("Exception in GetElementForGeometry : {0}", e.Message);
      }
      return null;
    }

    /// <summary>
    /// The importable item for an instance, or null: a terrain surface is read from its group
    /// properties, anything else from its Geometry, which also gives symbology and notes. Names
    /// come from the instance's name properties.
    /// </summary>
    public static unsafe ieimport.IImportItem GetItems(IECInstance instance, relation.Item item, Bentley.DgnPlatformNET.DgnModel model, tps.ie.DexDrawDictionary* drawDictionary)
    {
      ieimport.IImportItem result;
      if (IsGroup(instance))
      {
        result = GetGroupElement(instance);
      }
      else
      {
        // A missing Geometry property, a value that is not a geometry value, or an empty geometry
        // all end the call with null before any item is built.
        IECGeometryValue value = (instance.ClassDefinition["Geometry"] != null) ? instance["Geometry"] as IECGeometryValue : null;
        IGeometry geometry = (value != null) ? value.GeometryValue : null;
        if (geometry == null)
          return null;
        result = GetElement(instance.ClassDefinition, item, geometry);
        // Both tolerate a null result, which GetElement returns for groups and unsupported types.
        SetSymbology(geometry, result);
        SetNotes(geometry, result);
      }
      // Names are applied on both paths, so a terrain surface gets them too, even though it gets
      // no symbology or notes.
      if (result != null)
        result.setNames(ExtractNames(instance));
      return result;
    }
  }
}
