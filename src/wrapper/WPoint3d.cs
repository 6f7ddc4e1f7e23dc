/*
 * Mutable metric 3D point used as the common coordinate type between platform geometry and
 * exchange-data records. toPoint overloads read stations and 2D or 3D positions in metres, or take
 * vertical elements as station and height; toStation and toPosition write coordinates into records
 * the caller owns. Comparisons use a fixed absolute tolerance per axis.
 */
using Bentley.ECObjects;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.General;
using Bentley.Geometry.Common;
using Bentley.Geometry;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnPlatformNET.Elements;

using tps.ie;


namespace wrapper
{
  public sealed class WPoint3d
  {
    private double x_;
    private double y_;
    private double z_;


    public double X
    {
      get { return x_; }
      set { x_ = value; }
    }


    public double Y
    {
      get { return y_; }
      set { y_ = value; }
    }


    public double Z
    {
      get { return z_; }
      set { z_ = value; }
    }


    /// <summary>
    /// Copies the values; the two points stay independent afterwards.
    /// </summary>
    public WPoint3d(WPoint3d rhs)
    {
      x_ = rhs.x_;
      y_ = rhs.y_;
      z_ = rhs.z_;
    }


    /// <summary>
    /// Z defaults to 0, as for 2D positions.
    /// </summary>
    public WPoint3d(double x, double y)
    {
      x_ = x;
      y_ = y;
      z_ = 0;
    }


    public WPoint3d(double x, double y, double z)
    {
      x_ = x;
      y_ = y;
      z_ = z;
    }


    public WPoint3d()
    {
      x_ = 0;
      y_ = 0;
      z_ = 0;
    }


    /// <summary>
    /// Copies in place and returns this, so references held elsewhere see the new values.
    /// </summary>
    public WPoint3d op_Assign(WPoint3d rhs)
    {
      x_ = rhs.x_;
      y_ = rhs.y_;
      z_ = rhs.z_;
      return this;
    }


    public bool op_Equality(WPoint3d rhs)
    {
      // Each axis must differ by strictly less than 1e-12: a gap of 1e-13 counts as equal, a gap
      // of exactly 1e-12 does not.
      if((-0.000000000001 < (this.x_ - rhs.x_)) && ((this.x_ - rhs.x_) < 0.000000000001))
        if ((-0.000000000001 < (this.y_ - rhs.y_)) && ((this.y_ - rhs.y_) < 0.000000000001))
          if ((-0.000000000001 < (this.z_ - rhs.z_)) && ((this.z_ - rhs.z_) < 0.000000000001))
            return true;
      return false;
    }


    public bool op_Inequality(WPoint3d rhs)
    {
      // Exact negation of op_Equality under the same tolerance.
      if ((-0.000000000001 < (this.x_ - rhs.x_)) && ((this.x_ - rhs.x_) < 0.000000000001))
        if ((-0.000000000001 < (this.y_ - rhs.y_)) && ((this.y_ - rhs.y_) < 0.000000000001))
          if ((-0.000000000001 < (this.z_ - rhs.z_)) && ((this.z_ - rhs.z_) < 0.000000000001))
            return false;
      return true;
    }


    public DPoint3d op_Implicit()
    {
      return new DPoint3d(x_, y_, z_);
    }


    public static implicit operator DPoint3d(WPoint3d p)
    {
      return p.op_Implicit();
    }


    static unsafe WPoint3d fromPosition(DexStation* pos)
    {
      // A station is read through its 3D position part, with every axis converted to metres.
      double y = Module1.aam(Module1.vy((DexPosition3D*)pos), EDistUnits.Meters);
      double x = Module1.aam(Module1.vx((DexPosition3D*)pos), EDistUnits.Meters);
      double z = Module1.aam(Module1.vw((DexPosition3D*)pos), EDistUnits.Meters);
      return new WPoint3d(x, y, z);
    }


    static unsafe WPoint3d fromPosition(DexPosition3D* pos)
    {
      double y = Module1.aam(Module1.vy(pos), EDistUnits.Meters);
      double x = Module1.aam(Module1.vx(pos), EDistUnits.Meters);
      double z = Module1.aam(Module1.vw(pos), EDistUnits.Meters);
      return new WPoint3d(x, y, z);
    }


    static public WPoint3d toPoint(value.VElem elem)
    {
      // Station goes to X and height to Y, the layout CurveLine.createVerDexLine reads back.
      return new WPoint3d(elem.Station, elem.Height, 0);
    }


    static unsafe public WPoint3d toPoint(DexStation* st)
    {
      return fromPosition(st);
    }


    static unsafe public WPoint3d toPoint(DexPosition2D* point)
    {
      double y = Module1.aam(Module1.aal(point), EDistUnits.Meters);
      double x = Module1.aam(Module1.aak(point), EDistUnits.Meters);
      return new WPoint3d(x, y);
    }


    static public WPoint3d toPoint(DPoint3d point)
    {
      return new WPoint3d(point.x, point.y, point.z);
    }


    unsafe static public WPoint3d toPoint(DexPosition3D* pos)
    {
      return fromPosition(pos);
    }


    /// <summary>
    /// Constructs st (caller memory; destroy it with aau) at this point, in metres.
    /// </summary>
    unsafe public DexStation* toStation(DexStation* st)
    {
      // The station is set up in the local coordinate system before its coordinates are written.
      Module1.aas(st, 0, EDexCSType.Local);
      Module1.aat(st, x_, y_, z_);
      return st;
    }


    /// <summary>
    /// Constructs pos (caller memory) at this point, in metres.
    /// </summary>
    unsafe public DexPosition3D* toPosition(DexPosition3D* pos)
    {
      Module1.aar(pos);
      // Values are written as they are, with no unit conversion.
      Module1.aan(pos, x_);
      Module1.aao(pos, y_);
      Module1.aap(pos, z_);
      return pos;
    }
  }
}
