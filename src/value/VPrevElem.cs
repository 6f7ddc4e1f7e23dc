/*
 * Stores a grade, an element type and a point. A MaxValue grade, Invalid type and null point mark
 * unset fields, and IsValid is true only once all three have been assigned.
 */
using System;

using Bentley.Geometry;

using tps;

using wrapper;


namespace value
{
  public sealed class VPrevElem
  {
    public enum ElemType
    {
      Invalid = 0,
      Line = 1,
      Arc = 2,
      Parabola = 3,
    }


    // 中心線の曲線パラメーター
    private double grade_;
    private ElemType type_;
    private WPoint3d point_;


    public bool IsValid()
    {
      // A grade of exactly MaxValue counts as unset, so that value cannot be stored as a real
      // grade.
      if(grade_ != double.MaxValue && type_ != ElemType.Invalid && point_ != null)
        return true;
      return false;
    }


    public double Grade
    {
      set { grade_ = value; }
      get { return grade_; }
    }


    public ElemType Type
    {
      set { type_ = value; }
      get { return type_; }
    }


    public WPoint3d Point
    {
      set { point_ = value; }
      get { return point_; }
    }


    public VPrevElem()
    {
      grade_ = double.MaxValue;
      type_ = ElemType.Invalid;
      point_ = null;
    }
  }
}
