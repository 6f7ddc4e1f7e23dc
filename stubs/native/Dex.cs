// Stand-in for the exchange-data library: the C# view of its types.
// The native side is libIEImportNET.so, built from this folder (dex.h is the contract).
// Structs are opaque (no fields) unless the C# side reads a field (DexObject.Kind,
// v._Ptr, TInsertionPoint) or stack-allocates the type: those carry the native size
// (StructLayout Size), which dex.cpp checks with static_assert. Enum values match dex.h.
using System.Runtime.InteropServices;

namespace tps_text
{
    /// <summary>The library's string: a pointer to malloc'd, NUL-terminated UTF-16 text.
    /// Build one with Module1.zx(&amp;s, chars), free it with Module1.acj(&amp;s).</summary>
    public unsafe struct v
    {
        public char* _Ptr;
    }
}

namespace format_id
{
    public enum FORMAT_ID
    {
        CIVIL_FORMAT_ID_EXPORT = 0,
    }
}

/// <summary>Opaque; Module1.destroyVerticalAlignment reads it as a DexVerticalAlignment.</summary>
public struct Embeded { }

namespace tps.ie
{
    /// <summary>Kind of a library object: the first field (int) of every DexObject, DexSurface,
    /// DexAlignment, alignment part and alignment item.</summary>
    public enum EDexObjectKind
    {
        DesignPoint = 1,
        PolyLine = 2,
        Area = 3,
        TextLabel = 4,
        Arc = 5,
        Surface = 6,
        Alignment = 7,
        Breakline = 8,
        Line2D = 9,
        Curve = 10,
        Spiral = 11,
        IntersectionPoint = 12,
        HorizontalAlignment = 13,
        VerticalAlignment = 14,
        LongSection = 15,
    }

    /// <summary>Common head of every dataset object (and of DexSurface, DexAlignment):
    /// compare Kind with (int)EDexObjectKind.X to know what ade(ds, i) returned.</summary>
    public struct DexObject
    {
        public int Kind;
    }

    public enum EDistUnits { Meters = 0, Feet = 1, USFeet = 2 }
    public enum EAngleUnits { Radians = 0, Degrees = 1, Grads = 2 }
    public enum EDexResult { Success = 0, Failure = 1, FileError = 2, FormatError = 3 }
    public enum EDexCSType { Local = 0, Grid = 1, Geodetic = 2 }
    public enum EDexAlignmentPartType { Horizontal = 0, Vertical = 1 }
    public enum EStyleDefinitionObject { ByLayer = 0, ByObject = 1 }

    public struct DexData { }
    public struct DexDataset { }
    public struct DexDrawDictionary { }
    public struct DexLayer { }
    public struct DexBlockInsert { }
    public struct DexFormat { }
    public struct DexFormatsData { }
    public struct DexAlignmentPartsDictionary { }
    public struct DexAlignment { }
    public struct DexAlignmentGeometry { }
    public struct DexHorizontalAlignment { }
    public struct DexVerticalAlignment { }
    public struct DexIntersectionPoint { }
    public struct IDexAlignmentObjInterface { }
    public struct IDexAlignmentPart { }
    public struct DexDesignPoint { }
    public struct DexArc
    {
        public enum EADataType { Radius = 0, Length = 1, Delta = 2, DirStart = 3, DirEnd = 4, StaStart = 5, StaEnd = 6 }
    }
    public struct DexCodeDescription { }
    public struct DexCodeValues { }
    public struct DexCodesDataInterface { }

    public struct IDexStateInterface
    {
        public enum ECurrentState { All = 0, Current = 1 }
    }

    public struct IDexDrawProperties
    {
        public enum EDexDrawType { Point = 0, Line = 1, Area = 2 }
    }

    public struct DexDrawPointProperties
    {
        public enum EMarkStyleType
        {
            Null = 0, Cross = 1, Circle = 2, RightTriangle = 3, DownTriangle = 4, LeftTriangle = 5,
            Rhomb = 6, DiamMetr = 7, DiamMetrC = 8, RightTriangleLine = 9, DownTriangleLine = 10,
            LeftTriangleLine = 11, RhombLine = 12, DiamMetrLine = 13, DiamMetrCLine = 14,
        }
    }

    public struct DexDrawLineProperties
    {
        public enum EDashStyleType { Null = 0, Dotted = 1, DeepDotted = 2, DashDot = 3, Dashed = 4 }
    }

    public struct DexDrawAreaProperties
    {
        public enum EFillStyleType
        {
            eFillStyleType_None = 0, eFillStyleType_Solid = 1, eFillStyleType_CrossHatchA = 2,
            eFillStyleType_CrossHatchB = 3, eFillStyleType_CrossHatchC = 4, eFillStyleType_Sand = 5,
        }
    }

    // Caller-allocated (no allocator export): sizes match dex.cpp.
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct DexParsersLoader { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DexSettings { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct DexJobInfo { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct DexPosition2D { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct DexPosition3D { }
    /// <summary>A DexPosition3D (x, y, z first, so a DexStation* reads as a DexPosition3D*)
    /// plus number, coordinate-system type and name.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)] public struct DexStation { }

    /// <summary>A DexPolyLine with a type; add its points with Module1.xt((DexPolyLine*)bl, st, false).</summary>
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    public struct DexBreakline
    {
        public enum EDexBreaklineType { Hard = 0, Soft = 1, Contour = 2, Hull = 3, Hole = 4, Island = 5, Void = 6 }
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    public unsafe struct DexTriangle
    {
        public enum EPositionNumber { NO_First = 0, NO_Second = 1, NO_Third = 2 }

        public bool IsDisplay() { fixed (DexTriangle* p = &this) return Module1.yg(p); }
        public int Positions(EPositionNumber which) { fixed (DexTriangle* p = &this) return Module1.yf(p, which); }
    }

    public unsafe struct DexPolyLine
    {
        public int Count() { fixed (DexPolyLine* p = &this) return Module1.xr(p); }
        public DexStation* Vertices(int index) { fixed (DexPolyLine* p = &this) return Module1.xq(p, index); }
    }

    /// <summary>An area is a closed DexPolyLine with area properties.</summary>
    public unsafe struct DexArea
    {
        public int Count() { fixed (DexArea* p = &this) return Module1.xr((DexPolyLine*)p); }
        public DexStation* Vertices(int index) { fixed (DexArea* p = &this) return Module1.xq((DexPolyLine*)p, index); }
    }

    public unsafe struct DexSurface
    {
        public int m_positiveNumber { get { fixed (DexSurface* p = &this) return Module1.yk(p); } }
        public int m_triangleNumber { get { fixed (DexSurface* p = &this) return Module1.yi(p); } }
        public DexPosition3D* Positions(int index) { fixed (DexSurface* p = &this) return Module1.yj(p, index); }
        public DexTriangle* Triangles(int index) { fixed (DexSurface* p = &this) return Module1.yh(p, index); }
    }

    public struct DexTextLabel
    {
        /// <summary>Horz: 0 left, 1 centre, 2 right. Vert: 0 bottom, 1 middle, 2 top.</summary>
        public struct TInsertionPoint
        {
            public int Horz;
            public int Vert;
        }
    }

    public struct DexLine2D
    {
        public enum ELineDataType { Length = 0, Direction = 1, StaStart = 2, StaEnd = 3 }
        public enum ELinePositionType { Start = 0, End = 1 }
    }

    public struct DexCurve
    {
        public enum ECurveDataType { Radius = 0, Length = 1, Delta = 2, DirStart = 3, DirEnd = 4, StaStart = 5, StaEnd = 6 }
        public enum ECurvePositionType { Start = 0, End = 1, Center = 2, PI = 3 }
    }

    public struct DexSpiral
    {
        public enum ESpiralDataType { RadiusStart = 0, RadiusEnd = 1, Length = 2, DirStart = 3, DirEnd = 4, StaStart = 5, StaEnd = 6 }
        public enum ESpiralPositionType { Start = 0, End = 1, PI = 2 }
        public enum ESpiralType { Undefined = 0, Clothoid = 1 }
    }

    public struct DexLongSection
    {
        public enum ELSDataType { Station = 0, Height = 1, Length = 2, Radius = 3 }
        /// <summary>Same numbers as value.VPrevElem.ElemType (Line 1, Arc 2, Parabola 3).</summary>
        public enum ELSType { Straight = 1, Arc = 2, Parabola = 3 }
    }
}
