using System.Runtime.InteropServices;
using Bentley.Geometry.Common;

// ReSharper disable once CheckNamespace
namespace geometry.ieimport
{
    /// <summary>
    /// Horizontal alignment built from imported curve geometry. It can be imported only when the
    /// base validity check passes.
    /// </summary>
    public sealed class Halignment : Hal, IImportItem
    {
        public Halignment() : base(null, null)
        {
        }

        #region IImportItem  

        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport()
        {
            return isValid();
        }

        /// <summary>
        /// A feature name that is already set is kept. A default is generated only when the name is
        /// empty or whitespace.
        /// </summary>
        public void setNames(Names names)
        {
            Names = names;
            if (string.IsNullOrWhiteSpace(FeatureName))
                FeatureName = Module1.createName("Halignment");
        }

        public void setNotes(string notes)
        {
            Notes = notes;
        }

        /// <summary>
        /// Not imported on its own: the handler pairs it with its profile in Alignments, which
        /// imports both.
        /// </summary>
        unsafe void IImportItem.Import(tps.ie.DexData* data)
        {
            throw new System.NotSupportedException("Halignment is imported through Alignments.");
        }

        #endregion

        #region create item

        /// <summary>
        /// Returns null only for a null chain. An empty chain still yields an alignment, which then
        /// depends on canImport to be rejected.
        /// </summary>
        public static IImportItem toItem(CurveChain curveChain, relation.Item r)
        {
            if (curveChain == null)
                return null;

            var cls = new Halignment {RelationItem = r};
            CurveHelpers.AddCurves(cls, curveChain);
            return cls;
        }

        // The host's LineString is qualified: inside namespace geometry the plain name is the
        // program's own class.
        public static IImportItem toItem(Bentley.Geometry.Common.LineString str, relation.Item r)
        {
            if (str == null)
                return null;

            var cls = new Halignment {RelationItem = r};
            cls.addSegments(str);
            return cls;
        }

        public static IImportItem toItem(LineSegment line, relation.Item r)
        {
            if (line == null)
                return null;

            var cls = new Halignment {RelationItem = r};
            cls.addItem(CurveLine.toLine(line));
            return cls;
        }

        #endregion
    }
}
