using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;

// ReSharper disable once CheckNamespace
namespace geometry.ieexport
{
    /// <summary>
    /// An item read from the exchange file (the import job, exchange file to drawing) that becomes
    /// EC instances in the repository.
    /// </summary>
    public interface IExportItem
    {
        bool canExport();
        string levelName();
        void exportSymbology(IGeometry geom);
        List<IECInstance> exportItem(IECSchema schema, int levelid);
    }
}
