// Stand-in for the exchange-data library: its object model (internal; dex.h is the contract).
// Layouts matter where C# allocates the memory (see dex.h) or reads a field (kind at offset 0).
#pragma once
#include "dex.h"
#include <cstdlib>
#include <cstring>
#include <string>
#include <vector>

char16_t* dexDup(const char16_t* s);

struct v {
    char16_t* ptr;
    v() : ptr(dexDup(u"")) {}
    explicit v(const char16_t* s) : ptr(dexDup(s)) {}
    explicit v(const std::u16string& s) : ptr(dexDup(s.c_str())) {}
    v(const v& o) : ptr(dexDup(o.ptr)) {}
    v& operator=(const v& o) { if (this != &o) { char16_t* p = dexDup(o.ptr); std::free(ptr); ptr = p; } return *this; }
    ~v() { std::free(ptr); }
    std::u16string str() const { return ptr; }
    bool empty() const { return ptr[0] == 0; }
};

struct DexPosition3D { double x = 0, y = 0, z = 0; };
struct DexPosition2D { double x = 0, y = 0; };
struct DexStation {                 // position first: a DexStation* reads as a DexPosition3D*
    DexPosition3D pos;
    uint32_t number = 0;
    int32_t cs = CSLocal;
    v name;
};
struct TInsertionPoint { int32_t horz = 0, vert = 0; };

struct IDexDrawProperties {};
struct DexDrawPointProperties { int32_t mark = MarkNull; bool hasMark = false; };
struct DexDrawLineProperties { uint8_t weight = 0; bool hasWeight = false; int32_t dash = DashNull; bool hasDash = false; };
struct DexDrawAreaProperties { int16_t transparency = 0; bool hasTransparency = false; int32_t fill = FillNone; bool hasFill = false; };

struct DexLayer {
    v name;
    bool visible = true;
    uint32_t colour = 0;
    DexDrawPointProperties point;
    DexDrawLineProperties line;
    DexDrawAreaProperties area;
};

struct DexDrawDictionary {
    std::vector<DexLayer*> layers;
    int32_t def = -1;               // index of the default layer
    DexDrawDictionary() = default;
    DexDrawDictionary(const DexDrawDictionary&) = delete;
    ~DexDrawDictionary() { for (DexLayer* l : layers) delete l; }
};

// Common head of everything with a kind (no vtable: kind is at offset 0).
struct DexObject {
    int32_t kind;
    DexLayer* layer = nullptr;
    explicit DexObject(int32_t k) : kind(k) {}
};

struct DexDesignPoint : DexObject { DexStation station; DexDesignPoint() : DexObject(KindDesignPoint) {} };

struct DexPolyLine : DexObject {
    std::vector<DexStation> vertices;
    bool closed;
    DexPolyLine(int32_t k, bool c) : DexObject(k), closed(c) {}
};
struct DexArea : DexPolyLine { DexDrawAreaProperties area; explicit DexArea(bool c) : DexPolyLine(KindArea, c) {} };
struct DexBreakline : DexPolyLine {
    int32_t type;
    DexBreakline(int32_t t, bool c) : DexPolyLine(KindBreakline, c), type(t) {}
};

struct DexTextLabel : DexObject {
    v text, font;
    double height = 0, rotation = 0;
    TInsertionPoint ip;
    DexStation origin;
    bool flags[5] = {false, false, false, false, false};   // bold, italic, underline, box, opaque
    DexTextLabel() : DexObject(KindTextLabel) {}
};

struct DexArc : DexObject {
    double data[7] = {0, 0, 0, 0, 0, 0, 0};                 // EADataType
    bool turn = false;
    DexStation start;
    DexArc() : DexObject(KindArc) {}
};

struct DexTriangle { int32_t p[3] = {0, 0, 0}; bool display = true; };

struct DexSurface : DexObject {
    std::vector<DexPosition3D> positions;
    std::vector<DexTriangle> triangles;
    std::vector<DexBreakline> breaklines;
    DexDrawLineProperties line;
    DexDrawAreaProperties area;
    DexSurface() : DexObject(KindSurface) {}
};

struct SharedBreakline { DexBreakline* px; void* pn; };

struct DexLine2D : DexObject {
    DexPosition2D pos[2]; v names[2];
    double data[4] = {0, 0, 0, 0};                          // ELineDataType
    DexLine2D() : DexObject(KindLine2D) {}
};
struct DexCurve : DexObject {
    DexPosition2D pos[4]; v names[4];
    double data[7] = {0, 0, 0, 0, 0, 0, 0};                 // ECurveDataType
    bool turn = false;
    DexCurve() : DexObject(KindCurve) {}
};
struct DexSpiral : DexObject {
    DexPosition2D pos[3]; v names[3];
    double data[7] = {0, 0, 0, 0, 0, 0, 0};                 // ESpiralDataType
    bool turn = false;
    int32_t type = SpiralUndefined;
    DexSpiral() : DexObject(KindSpiral) {}
};
struct DexIntersectionPoint : DexObject {
    DexLine2D* line = nullptr;
    DexSpiral* in = nullptr;
    DexCurve* curve = nullptr;
    DexSpiral* out = nullptr;
    DexIntersectionPoint() : DexObject(KindIntersectionPoint) {}
    DexIntersectionPoint(const DexIntersectionPoint&) = delete;
    ~DexIntersectionPoint() { delete line; delete in; delete curve; delete out; }
};
struct IDexAlignmentObjInterface {};

struct IDexAlignmentPart : DexObject { v name; explicit IDexAlignmentPart(int32_t k) : DexObject(k) {} };
struct DexHorizontalAlignment : IDexAlignmentPart {
    std::vector<DexIntersectionPoint*> ips;
    DexHorizontalAlignment() : IDexAlignmentPart(KindHorizontalAlignment) {}
    DexHorizontalAlignment(const DexHorizontalAlignment&) = delete;
    ~DexHorizontalAlignment() { for (auto* ip : ips) delete ip; }
};
struct DexLongSection : DexObject {
    int32_t type;
    double data[4] = {0, 0, 0, 0};                          // ELSDataType
    explicit DexLongSection(int32_t t) : DexObject(KindLongSection), type(t) {}
};
struct DexVerticalAlignment : IDexAlignmentPart {
    std::vector<DexLongSection*> sections;
    DexVerticalAlignment() : IDexAlignmentPart(KindVerticalAlignment) {}
    DexVerticalAlignment(const DexVerticalAlignment&) = delete;
    ~DexVerticalAlignment() { for (auto* s : sections) delete s; }
};

struct DexAlignment : DexObject {
    v name;
    IDexAlignmentPart* parts[2] = {nullptr, nullptr};      // EDexAlignmentPartType; not owned
    DexAlignment() : DexObject(KindAlignment) {}
};

struct DexAlignmentPartsDictionary {
    std::vector<IDexAlignmentPart*> parts;                 // owned (freed by DexData)
};

struct DexDataset {
    std::vector<DexObject*> objects;
    std::vector<DexSurface*> surfaces;
    std::vector<DexAlignment*> alignments;
};

struct DexJobInfo { int32_t angle = Degrees; int32_t dist = Meters; };
struct DexSettings { int64_t reserved = 0; };

struct DexData {
    DexDrawDictionary dict;
    DexDataset ds;
    DexAlignmentPartsDictionary parts;
    DexJobInfo job;
    bool hasJob = false;
    DexData() = default;
    DexData(const DexData&) = delete;
    ~DexData();
};

struct DexParsersLoader { DexData* data; DexSettings settings; };
struct DexFormat { int32_t id; const char* name; };
struct DexFormatsData { DexFormat formats[1]; };

// Shared helpers (dex.cpp)
void dexDestroy(DexObject* o);                     // delete any kind
DexLayer* dexFindLayer(DexDrawDictionary* dd, const std::u16string& name, bool create);
bool dexAppendItem(DexHorizontalAlignment* h, DexObject* x);
void dexRegisterPart(DexAlignmentPartsDictionary* d, IDexAlignmentPart* p);
bool dexAdd(DexDataset* ds, DexObject* x);

// Loader (xmlio.cpp)
EDexResult dexRead(const char* path, DexData* d);
EDexResult dexWrite(const char* path, const DexData* d);
