/*
 * Looks up the civil EC schema by name and exact major and minor version in a configured folder,
 * registering a search-path locater only for the lookup. A failed lookup is logged and yields
 * null.
 */
using System;

using Bentley.ECObjects;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Schema;


namespace Sessions
{
  internal struct Schemas
  {
    static public IECSchema Civil()
    {
      SearchPathSchemaFileLocater locater = null;
      Exception ex = null;

      try
      {
        locater = new SearchPathSchemaFileLocater(info.Civil.FolderPath);
        // The locater is registered only for the lookup and removed afterwards, also when the
        // lookup throws.
        Bentley.ECObjects.ECObjects.AddSchemaLocater(locater);
        return locater.LocateSchema(info.Civil.Name, info.Civil.VersionMajor, info.Civil.VersionMinor, SchemaMatchType.Identical, null, null);
      }
      catch(Exception e)
      {
        // Only an exception reaches the log below; a lookup that returns normally, even with null,
        // returns from inside the try.
        ex = e;
      }
      finally
      {
        if (locater != null) Bentley.ECObjects.ECObjects.RemoveSchemaLocater(locater);
      }

      icm.Log.Error(string.Format("Cannot get the civiel schema from folder path({0})! [{1}]", info.Civil.FolderPath, ex.ToString()));
      return null;
    }
  }
}
