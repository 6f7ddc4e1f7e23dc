/*
 * Converts a host surface patch into a native area for import. toItem flattens the exterior loop
 * into exteriors_ curve by curve, and every hole loop into the single holes_ list, each through
 * GeometryGroupHelper.GetBoundElement. Import then writes only the exterior points as a closed
 * DexArea.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Collections;
using Bentley.Geometry.Common;
using wrapper;
using geometry.ieimport;

// ReSharper disable once CheckNamespace
namespace geometry
{
    public sealed partial class SurfacePatch : Item, IImportItem
    {
        private const string field =  "SurfacePatch";
        private const string feature = "SurfacePatch";
        public SurfacePatch() : this(string.Empty)
        {
        }

        public SurfacePatch(string name) : this(field, name, name, feature)
        {
        }

        private List<WPoint3d> holes_ = new List<WPoint3d>();
        /// <summary>
        /// Points of all exterior curves, appended in curve order, so an end point shared by two
        /// curves can appear twice.
        /// </summary>
        private List<WPoint3d> exteriors_ = new List<WPoint3d>();

        public SurfacePatch(string field_name, string name, string short_name, string feature_name) :
            base(field_name, name, short_name, feature_name)
        {
        }

        public List<WPoint3d> Holes
        {
            get => holes_;
            set => holes_ = value;
        }

        public List<WPoint3d> Exteriors
        {
            get => exteriors_;
            set => exteriors_ = value;
        }

        #region implements IImportItem

        [return: MarshalAs(UnmanagedType.U1)]
        public bool isValid() => exteriors_.Count > 0;
        
        
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport() => isValid();

        public void setNames(Names names)
        {
            Names = names;
            // Only a blank feature name is replaced, by a generated name based on "SurfacePatch".
            if (string.IsNullOrWhiteSpace(FeatureName))
                FeatureName = Module1.createName("SurfacePatch");
        }

        public void setNotes(string notes)
        {
            Notes = notes;
        }

        /// <summary>
        /// An area around the exterior (repeated points where its curves meet written once). The
        /// holes, kept as one list of points, cannot be told apart and are not written.
        /// </summary>
        public unsafe void Import(tps.ie.DexData* data)
        {
            tps.ie.DexArea* area = Module1.xn((tps.ie.DexArea*)Module1.xp((ulong)sizeof(tps.ie.DexArea)), true);
            PolylineHelpers.AddVertices((tps.ie.DexPolyLine*)area, exteriors_, true);
            importObject(data, (tps.ie.DexObject*)area);
        }
        
        #endregion
        #region  create item

        private static void AddCurvePoints(List<WPoint3d> points, IEnumerable<IPrimitiveCurve> curves)
        {
            foreach (var iprimitiveCurve in curves)
                points.AddRange(GeometryGroupHelper.GetBoundElement(iprimitiveCurve));
        }

        private static void AddLoopPoints(List<WPoint3d> points, IEnumerable<ICurveChain> loops)
        {
            foreach (var loop in loops)
                points.AddRange(GeometryGroupHelper.GetBoundElement(loop));
        }

        public static IImportItem toItem(Bentley.Geometry.Common.SurfacePatch patch)
        {
            if (patch == null)
                return null;

            var cls = new SurfacePatch();
            // The exterior is read curve by curve from its loop, while holes are read loop by
            // loop.
            AddCurvePoints(cls.exteriors_, patch.GetExteriorLoop().Curves());
            AddLoopPoints(cls.holes_, patch.HoleLoops());
            return cls;
        }

        #endregion
    }
}
