using Bentley.Geometry.Common;
using geometry.ieimport;

// ReSharper disable once CheckNamespace
namespace geometry
{
    public struct CurveHelpers
    {
        /// <summary>
        /// Appends each primitive of the chain to the alignment in chain order, so the stored
        /// elements keep the order of the source geometry. A null chain leaves the alignment
        /// unchanged.
        /// </summary>
        public static void AddCurves(Halignment item, CurveChain curveChain)
        {
            if (curveChain == null)
                return;

            foreach (var primitiveCurve in curveChain.Curves())
                switch (primitiveCurve)
                {
                    // Only four primitive kinds are mapped. Any other kind is logged and skipped,
                    // so the resulting alignment can have gaps where the source chain had such a
                    // primitive.
                    case LineSegment curve:
                        item.addItem(CurveLine.toLine(curve));
                        break;
                    // A line string is split into consecutive segments rather than being added as
                    // one element.
                    // The host's LineString and CircularArc are qualified here and below: inside namespace
                    // geometry the plain names are the program's own classes.
                    case Bentley.Geometry.Common.LineString curve:
                        item.addSegments(curve);
                        break;
                    case TransitionSpiral spiral:
                        item.addItem(CurveSpiral.toSpiral(spiral));
                        break;
                    case Bentley.Geometry.Common.CircularArc arc:
                        item.addItem(CurveArc.toHorArc(arc));
                        break;
                    default:
                        icm.Log.Error($"Found unsupported an IPrimitiveCurve item [{primitiveCurve}]");
                        break;
                }
        }
    }
}
