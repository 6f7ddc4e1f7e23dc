/*
 * Holds a straight segment between two metric points and turns it into platform geometry and
 * exchange-data records. The toLine overloads build it from raw points, platform line segments,
 * vertical elements or wrapper points, and createCurve needs both points set, which isValid
 * checks. For vertical alignments the point's X is read as station and Y as height, the same
 * layout WPoint3d.toPoint uses for vertical elements.
 */
using Bentley.Geometry.Common;
using Bentley.Geometry;

using tps.ie;

using wrapper;
using value;
using symb;


namespace geometry
{
  public sealed partial class CurveLine : Item, CurveItem
  {
    private WPoint3d start_;
    private WPoint3d end_;
    /// <summary>
    /// Set only by toLine(LineSegment) or the Length setter and 0 otherwise; createDexLine computes
    /// its own length from the points instead.
    /// </summary>
    private double length_;


    public CurveLine(WPoint3d start, WPoint3d end)
    {
      start_ = start;
      end_ = end;
      length_ = 0.0;
    }


    /// <summary>
    /// Leaves both points null, so isValid is false until Start and End are assigned.
    /// </summary>
    public CurveLine()
    {
      start_ = null;
      end_ = null;
      length_ = 0.0;
    }


    public WPoint3d Start
    {
      get { return start_; }
      set { start_ = value; }
    }


    public WPoint3d End
    {
      get { return end_; }
      set { end_ = value; }
    }


    public double Length
    {
      get { return length_; }
      set { length_ = value; }
    }


    public IPrimitiveCurve createCurve(AbstractFactory factory)
    {
      // Both points must be set; the factory receives them as stored, in metres, with no unit
      // conversion.
      DPoint3d startPoint = this.start_.op_Implicit();
      DPoint3d endPoint = this.end_.op_Implicit();
      return factory.NewLineSegment(startPoint, endPoint);
    }


    public string getLayerName()
    {
      if(Symbology != null && Symbology.Level != null)
        return Symbology.Level.Name;
      return null;
    }


    static public CurveLine toLine(DPoint3d p1, DPoint3d p2)
    {
      return new CurveLine(Item.CreateRoadPoint(p1), Item.CreateRoadPoint(p2));
    }


    static public CurveLine toLine(LineSegment seg)
    {
      if(seg == null)
        return null;

      CurveLine curve;
      DPoint3d p1 = new DPoint3d();
      DPoint3d p2 = new DPoint3d();
      seg.GetLineSegment(out p1, out p2);
      curve = toLine(p1, p2);
      // Plan length taken from the segment itself, ignoring height.
      curve.length_ = seg.LengthXY();

      Level lv = new Level(seg);
      if(lv != null)
      {
        // A symbology is created only when missing, so the level is attached without replacing
        // other settings.
        if(curve.Symbology == null)
          curve.Symbology = new BaseSymb();
        curve.Symbology.Level = lv;
      }
      return curve;
    }


    static public CurveLine toLine(VElem start, VElem end)
    {
      return new CurveLine(WPoint3d.toPoint(start), WPoint3d.toPoint(end));
    }


    static public CurveLine toLine(WPoint3d start, WPoint3d end)
    {
      return new CurveLine(start, end);
    }


    public bool isValid()
    {
      if(start_ != null && end_ != null)
        return true;
      return false;
    }


    /// <summary>
    /// Builds the vertical record from end_ only; start_ is not used.
    /// </summary>
    unsafe public DexLongSection* createLastVLine()
    {
      return createVerDexLine(end_);
    }


    /// <summary>
    /// Straight long section (a vertical intersection point without a curve) at a point of this
    /// grade: station X, height Y.
    /// </summary>
    unsafe public DexLongSection* createVerDexLine(WPoint3d end)
    {
      DexLongSection* ls = Module1.zt((DexLongSection*)Module1.zv((ulong)sizeof(DexLongSection)), DexLongSection.ELSType.Straight);
      Module1.zs(ls, DexLongSection.ELSDataType.Station, end.X);
      Module1.zs(ls, DexLongSection.ELSDataType.Height, end.Y);
      return ls;
    }


    /// <summary>
    /// Horizontal line of the exchange data from start to end, with its plan length.
    /// </summary>
    unsafe public DexLine2D* createDexLine()
    {
      DexLine2D* line = Module1.zz((DexLine2D*)Module1.aab((ulong)sizeof(DexLine2D)));
      Module1.zy(line, DexLine2D.ELinePositionType.Start, start_.X, start_.Y, null);
      Module1.zy(line, DexLine2D.ELinePositionType.End, end_.X, end_.Y, null);
      // Horizontal length from X and Y only: start (0,0) and end (3,4) give 5, whatever the
      // heights.
      Module1.zw(line, DexLine2D.ELineDataType.Length, System.Math.Sqrt((end_.X - start_.X) * (end_.X - start_.X) + (end_.Y - start_.Y) * (end_.Y - start_.Y)));
      return line;
    }
  }
}
