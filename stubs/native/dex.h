// Stand-in for the exchange-data library (libIEImportNET.so): the contract.
// Every export below has C linkage and exactly the name of its Module1 extern
// (src/Module1.cs, DllImport "IEImportNET.dll", Cdecl). Dex.cs is the C# view of the types.
//
// Conventions
// - Allocation: a type built on the heap has an allocator (e.g. xb for a text
//   label) and a constructor that takes the raw memory (wz). Allocators IGNORE the requested
//   size and return memory for their own type (the C# structs are opaque); constructors
//   placement-new into it and return it.
//   Types with no allocator are built in caller memory (C# stack): v (8 bytes),
//   DexPosition2D (16), DexPosition3D (24), DexStation (40), DexTriangle (16),
//   TInsertionPoint (8), DexParsersLoader (16), DexSettings (8), DexJobInfo (8),
//   DexBreakline (48). Exception: DexVerticalAlignment has no constructor export, so its
//   allocator yr returns it already constructed.
// - Ownership: whatever is added to a container (dataset, dictionary, layer, surface,
//   alignment, horizontal/vertical part, parts dictionary) is owned by it from then on,
//   except values passed by pointer to a setter or adder that says "copies" (stations,
//   positions, triangles, draw properties, job info, strings; xs moves a breakline).
//   Everything is freed by acm (the loader's destructor, which owns the DexData).
// - Object kind: DexObject (design point, polyline, area, text label, arc), DexSurface,
//   DexAlignment, alignment parts and alignment items start with an int32 kind
//   (EDexObjectKind) at offset 0, no vtable before it. C# reads it as DexObject.Kind.
// - Overloads: wc has a 3- and a 4-argument C# form (4th ignored); aas binds the
//   (DexStation*, uint, EDexCSType) form (do not call the copy form); zx binds the
//   (v*, char16_t*) form (do not call the 1-argument form); aeb takes a surface, an object or
//   an alignment and dispatches on the kind (returns true when it was added).
// - Strings: v is { char16_t* ptr; } (malloc'd, NUL-terminated UTF-16, never null once
//   constructed). Getters returning v* (acg, aae, wm, wn) return the object's own string, so
//   aeu(acg(layer), &name) renames a layer.
// - Units: distances are stored in metres; aam converts one to a unit. Angles are stored as
//   given (the job info's angle unit names them); the library does no angle arithmetic.
// - 2-D positions are (x = easting, y = northing). bool is 1 byte (C# marshals U1).
// - Colours are 0x00BBGGRR (red in the low byte), one per layer.
#pragma once
#include <cstdint>

struct v;
struct DexData; struct DexDataset; struct DexDrawDictionary; struct DexLayer;
struct DexParsersLoader; struct DexSettings; struct DexFormat; struct DexFormatsData;
struct DexJobInfo; struct DexBlockInsert; struct DexObject;
struct DexPosition2D; struct DexPosition3D; struct DexStation; struct DexDesignPoint;
struct DexPolyLine; struct DexArea; struct DexTextLabel; struct TInsertionPoint; struct DexArc;
struct DexSurface; struct DexTriangle; struct DexBreakline; struct SharedBreakline;
struct DexAlignment; struct DexAlignmentPartsDictionary; struct IDexAlignmentPart;
struct IDexAlignmentObjInterface; struct DexHorizontalAlignment; struct DexVerticalAlignment;
struct DexIntersectionPoint; struct DexLine2D; struct DexCurve; struct DexSpiral;
struct DexLongSection; struct IDexDrawProperties;
struct DexDrawPointProperties; struct DexDrawLineProperties; struct DexDrawAreaProperties;

enum EDexObjectKind : int32_t {
    KindDesignPoint = 1, KindPolyLine = 2, KindArea = 3, KindTextLabel = 4, KindArc = 5,
    KindSurface = 6, KindAlignment = 7, KindBreakline = 8, KindLine2D = 9, KindCurve = 10,
    KindSpiral = 11, KindIntersectionPoint = 12, KindHorizontalAlignment = 13,
    KindVerticalAlignment = 14, KindLongSection = 15
};
enum FORMAT_ID : int32_t { CIVIL_FORMAT_ID_EXPORT = 0 };
enum EDistUnits : int32_t { Meters = 0, Feet = 1, USFeet = 2 };
enum EAngleUnits : int32_t { Radians = 0, Degrees = 1, Grads = 2 };
enum EDexResult : int32_t { Success = 0, Failure = 1, FileError = 2, FormatError = 3 };
enum EDexCSType : int32_t { CSLocal = 0, CSGrid = 1, CSGeodetic = 2 };
enum EDexAlignmentPartType : int32_t { PartHorizontal = 0, PartVertical = 1 };
enum EStyleDefinitionObject : int32_t { ByLayer = 0, ByObject = 1 };
enum ECurrentState : int32_t { StateAll = 0, StateCurrent = 1 };     // IDexStateInterface::
enum EDexDrawType : int32_t { DrawPoint = 0, DrawLine = 1, DrawArea = 2 }; // IDexDrawProperties::
enum EMarkStyleType : int32_t {                                      // DexDrawPointProperties::
    MarkNull = 0, Cross = 1, Circle = 2, RightTriangle = 3, DownTriangle = 4, LeftTriangle = 5,
    Rhomb = 6, DiamMetr = 7, DiamMetrC = 8, RightTriangleLine = 9, DownTriangleLine = 10,
    LeftTriangleLine = 11, RhombLine = 12, DiamMetrLine = 13, DiamMetrCLine = 14 };
enum EDashStyleType : int32_t { DashNull = 0, Dotted = 1, DeepDotted = 2, DashDot = 3, Dashed = 4 };
enum EFillStyleType : int32_t { FillNone = 0, FillSolid = 1, FillCrossHatchA = 2,
    FillCrossHatchB = 3, FillCrossHatchC = 4, FillSand = 5 };   // C#: eFillStyleType_*
enum EDexBreaklineType : int32_t { BLHard = 0, BLSoft = 1, BLContour = 2, BLHull = 3,
    BLHole = 4, BLIsland = 5, BLVoid = 6 };                      // DexBreakline::
enum EPositionNumber : int32_t { NO_First = 0, NO_Second = 1, NO_Third = 2 }; // DexTriangle::
enum EADataType : int32_t { ARadius = 0, ALength = 1, ADelta = 2, ADirStart = 3, ADirEnd = 4,
    AStaStart = 5, AStaEnd = 6 };                                 // DexArc::
enum ELineDataType : int32_t { LLength = 0, LDirection = 1, LStaStart = 2, LStaEnd = 3 };
enum ELinePositionType : int32_t { LStart = 0, LEnd = 1 };        // DexLine2D::
enum ECurveDataType : int32_t { CRadius = 0, CLength = 1, CDelta = 2, CDirStart = 3,
    CDirEnd = 4, CStaStart = 5, CStaEnd = 6 };
enum ECurvePositionType : int32_t { CStart = 0, CEnd = 1, CCenter = 2, CPI = 3 }; // DexCurve::
enum ESpiralDataType : int32_t { SRadiusStart = 0, SRadiusEnd = 1, SLength = 2, SDirStart = 3,
    SDirEnd = 4, SStaStart = 5, SStaEnd = 6 };
enum ESpiralPositionType : int32_t { SStart = 0, SEnd = 1, SPI = 2 };
enum ESpiralType : int32_t { SpiralUndefined = 0, Clothoid = 1 };  // DexSpiral::
enum ELSDataType : int32_t { LSStation = 0, LSHeight = 1, LSLength = 2, LSRadius = 3 };
enum ELSType : int32_t { LSStraight = 1, LSArc = 2, LSParabola = 3 }; // DexLongSection::

#pragma GCC visibility push(default)
extern "C" {
// ---- strings (v)
v*       zx(v* s, const char16_t* text);          // construct from text (null = empty); returns s
void     acj(v* s);                               // destroy
int32_t  ack(v* s);                               // length in UTF-16 units
v*       aeu(v* dst, v* src);                     // assign (copies); returns dst

// ---- loader, formats, data, settings, job info
DexParsersLoader* acn(DexParsersLoader* l);       // construct (creates an empty DexData)
void     acm(DexParsersLoader* l);                // destroy (frees the DexData and all it owns)
DexData* acl(DexParsersLoader* l);                // the loader's data
DexFormatsData* acs();                            // the format table
DexFormat* act(DexFormatsData* f, FORMAT_ID id);  // a format by id, null if unknown
EDexResult aco(DexParsersLoader* l, v* path, DexFormat* f, DexData* d); // READ file into d (appends)
EDexResult adx(DexParsersLoader* l, v* path, DexFormat* f, DexData* d); // WRITE d to file
DexJobInfo* aew(DexJobInfo* j);                   // construct job info (Degrees, Meters)
void     aev(DexJobInfo* j);                      // destroy job info
void     aes(DexJobInfo* j, EAngleUnits u);       // set angle unit
void     aet(DexJobInfo* j, EDistUnits u);        // set distance unit
void     adz(DexData* d, DexJobInfo* j);          // copies job info into the data
DexDataset* acu(DexData* d);                      // the data's dataset
DexDataset* aln(DexData* d);                      // same as acu
DexDrawDictionary* adb(DexData* d);               // the data's layer dictionary
DexDrawDictionary* alo(DexData* d);               // same as adb
DexAlignmentPartsDictionary* aem(DexData* d);     // the data's alignment parts dictionary
DexLayer* ace(DexData* d);                        // default layer (created as "Default" if none)

// ---- dataset
int32_t  adf(DexDataset* ds);                     // object count
DexObject* ade(DexDataset* ds, int32_t i);        // object i (kind at offset 0)
int32_t  adj(DexDataset* ds);                     // surface count
DexSurface* adi(DexDataset* ds, int32_t i);       // surface i
int32_t  adv(DexDataset* ds, ECurrentState s);    // alignment count (every alignment is current)
DexAlignment* adu(DexDataset* ds, int32_t i);     // alignment i
DexAlignment* aeo(DexDataset* ds, v* name);       // alignment by name, null if none
bool     aeb(DexDataset* ds, DexObject* x);       // add object/surface/alignment (takes ownership)

// ---- layers
int32_t  ada(DexDrawDictionary* dd);              // layer count
DexLayer* acz(DexDrawDictionary* dd, int32_t i);  // layer i
void     aed(DexDrawDictionary* dd, DexLayer* l); // append a layer (takes ownership)
bool     aec(DexDrawDictionary* dd, int32_t i);   // make layer i the default; false if out of range
DexLayer* vu(DexDrawDictionary* dd);              // default layer, null if none
DexLayer* wc(DexDrawDictionary* dd, v* name, bool create, bool unused); // find by name; create
                                                  // (appended) if missing and create; empty name = default layer
void*    aei(uint64_t);                           // allocate a DexLayer
DexLayer* aeg(DexLayer* l);                       // construct: no name, visible, colour 0, no values set
v*       acg(DexLayer* l);                        // the layer's name (own string)
bool     acy(DexLayer* l);                        // visible
void     aef(DexLayer* l, uint32_t colour);       // set colour
void     aee(DexLayer* l, EDexDrawType t, IDexDrawProperties* p); // copies p as the point/line/area properties
DexLayer* abv(DexObject* o, DexData* d, bool orDefault); // object's layer; if none and orDefault, ace(d)
void     vv(DexObject* o, DexLayer* l, bool unused); // set object's layer (not owned)

// ---- draw properties (each value has a "set" flag; unset values read as 0/Null/None)
void*    aba(uint64_t);                           // allocate point properties
DexDrawPointProperties* aay(DexDrawPointProperties* p); // construct (nothing set)
void     aaw(DexDrawPointProperties* p, EMarkStyleType m); // set mark
void*    abq(uint64_t);                           // allocate line properties
DexDrawLineProperties* abo(DexDrawLineProperties* p); // construct
void     aav(DexDrawLineProperties* p, uint8_t w);    // set weight
void     abm(DexDrawLineProperties* p, EDashStyleType s); // set dash
void*    abk(uint64_t);                           // allocate area properties
DexDrawAreaProperties* abi(DexDrawAreaProperties* p); // construct
void     abe(DexDrawAreaProperties* p, int16_t t);    // set transparency
void     abg(DexDrawAreaProperties* p, EFillStyleType f); // set fill
// Effective value for drawing object o (may be null) on layer l (null = o's layer); block
// insert ignored. ByObject when o's own properties hold the value (areas: area properties;
// surfaces: line and area properties), else ByLayer with the layer's value (0/Null if unset).
EStyleDefinitionObject acf(EDexDrawType t, DexObject* o, uint32_t* colour, DexLayer* l, DexBlockInsert* b);
EStyleDefinitionObject abb(EDexDrawType t, DexObject* o, EMarkStyleType* m, DexLayer* l, DexBlockInsert* b);
EStyleDefinitionObject abt(EDexDrawType t, DexObject* o, uint8_t* w, DexLayer* l, DexBlockInsert* b);
EStyleDefinitionObject abu(EDexDrawType t, DexObject* o, EDashStyleType* s, DexLayer* l, DexBlockInsert* b);
EStyleDefinitionObject abr(EDexDrawType t, DexObject* o, int16_t* tr, DexLayer* l, DexBlockInsert* b);
// exported as "abs" (named dex_abs here, as libc declares abs(int))
EStyleDefinitionObject dex_abs(EDexDrawType t, DexObject* o, EFillStyleType* f, DexLayer* l, DexBlockInsert* b) __asm__("abs");

// ---- positions and stations (caller memory)
DexPosition3D* aar(DexPosition3D* p);             // construct (0,0,0)
void     aan(DexPosition3D* p, double x);         // set X (easting)
void     aao(DexPosition3D* p, double y);         // set Y (northing)
void     aap(DexPosition3D* p, double z);         // set Z (height)
double   vx(DexPosition3D* p);                    // X   (a DexStation* may be passed: x,y,z come first)
double   vy(DexPosition3D* p);                    // Y
double   vw(DexPosition3D* p);                    // Z
double   aam(double metres, EDistUnits u);        // metres -> unit
double   aak(DexPosition2D* p);                   // X
double   aal(DexPosition2D* p);                   // Y
DexStation* aas(DexStation* s, uint32_t number, EDexCSType cs); // construct (0,0,0, empty name)
void     aat(DexStation* s, double x, double y, double z);     // set coordinates
void     aau(DexStation* s);                      // destroy
v*       aae(DexStation* s);                      // the station's name (own string)

// ---- design point
void*    aai(uint64_t);                           // allocate
DexDesignPoint* aag(DexDesignPoint* p);           // construct
void     aaf(DexDesignPoint* p, DexStation* s);   // set station (copies)
DexStation* aaj(DexDesignPoint* p);               // its station (name = point name)

// ---- polyline, area, breakline vertices (a DexArea* or DexBreakline* may be passed as DexPolyLine*)
void*    xk(uint64_t);                            // allocate a polyline
DexPolyLine* xi(DexPolyLine* p, bool closed);     // construct
bool     adc(DexPolyLine* p);                     // closed?
void     xt(DexPolyLine* p, DexStation* s, bool skipRepeat); // append vertex (copies); when
                                                  // skipRepeat, a vertex equal to the last one is skipped
int32_t  xr(DexPolyLine* p);                      // vertex count
DexStation* xq(DexPolyLine* p, int32_t i);        // vertex i
void*    xp(uint64_t);                            // allocate an area
DexArea* xn(DexArea* a, bool closed);             // construct (a polyline with area properties)
void     xm(DexArea* a, DexDrawAreaProperties* p);// set its area properties (copies)

// ---- text label
void*    xb(uint64_t);                            // allocate
DexTextLabel* wz(DexTextLabel* t);                // construct (empty text/font, 0, bottom-left, all false)
bool wd(DexTextLabel*); bool we(DexTextLabel*); bool wf(DexTextLabel*); bool wg(DexTextLabel*); bool wh(DexTextLabel*);
                                                  // bold, italic, underline, box, opaque
void wo(DexTextLabel*, bool); void wp(DexTextLabel*, bool); void wq(DexTextLabel*, bool);
void wr(DexTextLabel*, bool); void ws(DexTextLabel*, bool); // set bold, italic, underline, box, opaque
double   wi(DexTextLabel* t);  void wt(DexTextLabel* t, double h);  // text height
double   wk(DexTextLabel* t);  void wv(DexTextLabel* t, double a);  // rotation angle
TInsertionPoint* wj(DexTextLabel* t, TInsertionPoint* out);  // insertion point {int horz, vert} into out
void     wu(DexTextLabel* t, TInsertionPoint* ip);           // set insertion point (copies)
DexStation* wl(DexTextLabel* t);  void ww(DexTextLabel* t, DexStation* s); // origin (setter copies)
v*       wm(DexTextLabel* t);  void wx(DexTextLabel* t, v* s);    // text
v*       wn(DexTextLabel* t);  void wy(DexTextLabel* t, v* s);    // font

// ---- standalone arc (written only)
void*    xh(uint64_t);                            // allocate
DexArc*  xf(DexArc* a);                           // construct
void     xc(DexArc* a, EADataType t, double val); // set a value
void     xd(DexArc* a, bool turn);                // set turn flag
void     xe(DexArc* a, DexStation* start);        // set start point (copies)

// ---- surface
void*    ye(uint64_t);                            // allocate
DexSurface* yc(DexSurface* s);                    // construct
void     ya(DexSurface* s, uint64_t n);           // reserve n positions
void     yb(DexSurface* s, uint64_t n);           // reserve n triangles
int32_t  xz(DexSurface* s, DexPosition3D* p);     // add a position (copies); returns its 0-based index
DexTriangle* xx(DexTriangle* t, int32_t* a, int32_t* b, int32_t* c); // construct (0-based indices, displayed)
void     xy(DexSurface* s, DexTriangle* t);       // add a triangle (copies)
DexBreakline* vt(DexBreakline* b, EDexBreaklineType t, bool closed); // construct (a typed polyline)
void     xs(DexSurface* s, SharedBreakline* sp);  // add a breakline: moves *(sp->px) (first field of the
                                                  // shared_ptr) in; the caller's breakline is left empty (no destructor export)
void     xu(DexSurface* s, DexDrawLineProperties* p); // set line properties (copies)
void     xv(DexSurface* s, DexDrawAreaProperties* p); // set area properties (copies)
void     xw(DexSurface* s, DexLayer* l);          // set layer
int32_t  yk(DexSurface* s);                       // position count
DexPosition3D* yj(DexSurface* s, int32_t i);      // position i
int32_t  yi(DexSurface* s);                       // triangle count
DexTriangle* yh(DexSurface* s, int32_t i);        // triangle i
bool     yg(DexTriangle* t);                      // displayed?
int32_t  yf(DexTriangle* t, EPositionNumber n);   // corner n (0-based position index)

// ---- alignment, parts dictionary
void*    aer(uint64_t);                           // allocate
DexAlignment* aep(DexAlignment* a);               // construct (no name, no parts)
DexLayer* aej(DexAlignment* a);  void aek(DexAlignment* a, DexLayer* l); // layer get / set
IDexAlignmentPart* adt(DexAlignment* a, EDexAlignmentPartType t); // its horizontal/vertical part or null
void     ael(DexAlignment* a, IDexAlignmentPart* p);   // set the part of p's type (not owned)
void     aen(DexAlignmentPartsDictionary* d, IDexAlignmentPart* p); // register a part (owned; once)

// ---- horizontal part: a list of intersection points (IPs)
void*    yw(uint64_t);                            // allocate
DexHorizontalAlignment* yu(DexHorizontalAlignment* h); // construct
bool     yt(DexHorizontalAlignment* h, IDexAlignmentObjInterface* x); // add a DexLine2D/DexCurve/DexSpiral
                                                  // (owned): a line makes a new IP; a curve joins the last IP if
                                                  // it holds only a spiral-in, else makes one; a spiral becomes the
                                                  // spiral-out of the last IP if it has a curve or spiral-in and no
                                                  // spiral-out, else the spiral-in of a new IP. false for other kinds
int32_t  ys(DexHorizontalAlignment* h);           // IP count
IDexAlignmentObjInterface* adr(DexHorizontalAlignment* h, int32_t i); // IP i (a DexIntersectionPoint*)
DexLine2D* adq(DexIntersectionPoint* ip);         // its line or null
DexSpiral* adn(DexIntersectionPoint* ip);         // its spiral-in or null
DexCurve*  ado(DexIntersectionPoint* ip);         // its curve or null
DexSpiral* adp(DexIntersectionPoint* ip);         // its spiral-out or null
void*    aab(uint64_t);                           // allocate a line
DexLine2D* zz(DexLine2D* l);                      // construct
void     zy(DexLine2D* l, ELinePositionType t, double x, double y, v* name); // set a point (name may be null)
void     zw(DexLine2D* l, ELineDataType t, double val); // set a value
DexPosition2D* aac(DexLine2D* l, ELinePositionType t);  // a point
void*    zo(uint64_t);                            // allocate a curve
DexCurve* zm(DexCurve* c);                        // construct
void     zl(DexCurve* c, ECurvePositionType t, double x, double y, v* name);
void     zj(DexCurve* c, ECurveDataType t, double val);
void     zk(DexCurve* c, bool turn);
DexPosition2D* zq(DexCurve* c, ECurvePositionType t);
double   zr(DexCurve* c, ECurveDataType t);
void*    ze(uint64_t);                            // allocate a spiral
DexSpiral* zc(DexSpiral* s);                      // construct
void     za(DexSpiral* s, ESpiralPositionType t, double x, double y, v* name);
void     yy(DexSpiral* s, ESpiralDataType t, double val);
void     zb(DexSpiral* s, ESpiralType t);
double   zg(DexSpiral* s, ESpiralDataType t);
ESpiralType zh(DexSpiral* s);
bool     zf(DexSpiral* s);                        // turn flag

// ---- vertical part: a list of long sections (vertical intersection points)
void*    yr(uint64_t);                            // allocate AND construct
void     ym(DexVerticalAlignment* va);            // destroy
int32_t  dex_yn(DexVerticalAlignment* va) __asm__("yn"); // exported as "yn" (libm declares yn): long-section count
DexLongSection* adm(DexVerticalAlignment* va, int32_t i); // section i
void     yp(DexVerticalAlignment* va, DexLongSection* ls); // append (owned)
void*    zv(uint64_t);                            // allocate a long section
DexLongSection* zt(DexLongSection* ls, ELSType t);// construct (values 0)
void     zs(DexLongSection* ls, ELSDataType t, double val);
ELSType  adk(DexLongSection* ls);
double   adl(DexLongSection* ls, ELSDataType t);
}
#pragma GCC visibility pop
