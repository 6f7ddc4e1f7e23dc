/*
 * Builds a vertical alignment profile from host curves for import. Each toItem overload wraps a
 * curve chain, a line string or a single line segment in a new Valignment linked to the given
 * relation item, and direct Import is refused. Compared with Halignment, B-spline pieces become
 * parabolas and arcs go through toVerArc.
 */
using System.Runtime.InteropServices;
using Bentley.Geometry.Common;

// ReSharper disable once CheckNamespace
namespace geometry.ieimport
{
    public sealed class Valignment : Val, IImportItem
    {
        public Valignment() : base(null, null)
        {
        }

        #region IImportItem  

        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport() => isValid();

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
        /// Not imported on its own: the handler pairs it with its alignment in Alignments, which
        /// imports both.
        /// </summary>
        unsafe void IImportItem.Import(tps.ie.DexData* data)
        {
            throw new System.NotSupportedException("Valignment is imported through Alignments.");
        }

        #endregion

        #region create item

        public static IImportItem toItem(CurveChain curveChain, relation.Item r)
        {
            if (curveChain == null)
                return null;

            var cls = new Valignment() {RelationItem = r};
            // Pieces are added in chain order. Each case tests the type in its guard, and the
            // first matching case wins.
            foreach (var primitiveCurve in curveChain.Curves())
                switch (primitiveCurve)
                {
                    case var _ when primitiveCurve is LineSegment curve:
                        cls.addItem(CurveLine.toLine(curve));
                        break;
                    case var _ when primitiveCurve is BsplineCurve curve:
                        // A BsplineCurve becomes a parabola of the profile through
                        // CurveParabola.toParabola.
                        cls.addItem(CurveParabola.toParabola(curve));
                        break;
                    // The host's CircularArc and LineString are qualified here and below: inside namespace
                    // geometry the plain names are the program's own classes.
                    case var _ when primitiveCurve is Bentley.Geometry.Common.CircularArc curve:
                        cls.addItem(CurveArc.toVerArc(curve));
                        break;
                    case var _ when primitiveCurve is Bentley.Geometry.Common.LineString curve:
                        // The line string contributes its consecutive segments instead of one
                        // element.
                        cls.addSegments(curve);
                        break;
                    default:
                        // An unsupported piece is logged and skipped, and the remaining pieces are
                        // still added.
                        icm.Log.Error($"Found unsupported an IPrimitiveCurve item [{primitiveCurve}]");
                        break;
                }

            // The profile is returned even if no piece was supported, so canImport decides whether
            // it is used.
            return cls;
        }

        public static IImportItem toItem(Bentley.Geometry.Common.LineString str, relation.Item r)
        {
            if (str == null)
                return null;

            var cls = new Valignment {RelationItem = r};
            // Like the chain overload, this builds a new profile linked to r, here from the
            // segments of one line string.
            cls.addSegments(str);
            return cls;
        }

        public static IImportItem toItem(LineSegment line, relation.Item r)
        {
            if (line == null)
                return null;

            var cls = new Valignment {RelationItem = r};
            // A single segment becomes a one-element profile.
            cls.addItem(CurveLine.toLine(line));
            return cls;
        }

        #endregion
    }
}
