using Bentley.Geometry.Common;

namespace geometry
{
    /// <summary>
    /// One element of an alignment (line, arc, spiral or parabola) that can build its curve.
    /// </summary>
    public interface CurveItem
    {
        IPrimitiveCurve createCurve(AbstractFactory factory);
        string getLayerName();
    }
}
