// Stand-in for the exchange-data library: the exported functions (contract and conventions
// in dex.h). Allocators ignore the requested size; constructors placement-new; containers
// own what is added to them.
#include "model.h"
#include <cstddef>
#include <new>
#include <set>
#include <utility>

// Sizes of the types the C# side allocates itself (Dex.cs StructLayout sizes).
static_assert(sizeof(v) == 8, "v");
static_assert(sizeof(DexPosition2D) == 16, "DexPosition2D");
static_assert(sizeof(DexPosition3D) == 24, "DexPosition3D");
static_assert(sizeof(DexStation) == 40, "DexStation");
static_assert(sizeof(DexTriangle) == 16, "DexTriangle");
static_assert(sizeof(TInsertionPoint) == 8, "TInsertionPoint");
static_assert(sizeof(DexParsersLoader) == 16, "DexParsersLoader");
static_assert(sizeof(DexSettings) == 8, "DexSettings");
static_assert(sizeof(DexJobInfo) == 8, "DexJobInfo");
static_assert(sizeof(DexBreakline) == 48, "DexBreakline");
static_assert(offsetof(DexStation, pos) == 0, "station position first");

char16_t* dexDup(const char16_t* s) {
    if (!s) s = u"";
    size_t n = 0;
    while (s[n]) ++n;
    char16_t* p = static_cast<char16_t*>(std::malloc((n + 1) * sizeof(char16_t)));
    std::memcpy(p, s, (n + 1) * sizeof(char16_t));
    return p;
}

static std::u16string str(const v* s) { return s ? s->str() : std::u16string(); }

template <class T> static void* allocate() { return ::operator new(sizeof(T)); }

// ---- shared helpers

void dexDestroy(DexObject* o) {
    if (!o) return;
    switch (o->kind) {
    case KindDesignPoint: delete static_cast<DexDesignPoint*>(o); break;
    case KindPolyLine: delete static_cast<DexPolyLine*>(o); break;
    case KindArea: delete static_cast<DexArea*>(o); break;
    case KindBreakline: delete static_cast<DexBreakline*>(o); break;
    case KindTextLabel: delete static_cast<DexTextLabel*>(o); break;
    case KindArc: delete static_cast<DexArc*>(o); break;
    case KindSurface: delete static_cast<DexSurface*>(o); break;
    case KindAlignment: delete static_cast<DexAlignment*>(o); break;
    case KindLine2D: delete static_cast<DexLine2D*>(o); break;
    case KindCurve: delete static_cast<DexCurve*>(o); break;
    case KindSpiral: delete static_cast<DexSpiral*>(o); break;
    case KindIntersectionPoint: delete static_cast<DexIntersectionPoint*>(o); break;
    case KindHorizontalAlignment: delete static_cast<DexHorizontalAlignment*>(o); break;
    case KindVerticalAlignment: delete static_cast<DexVerticalAlignment*>(o); break;
    case KindLongSection: delete static_cast<DexLongSection*>(o); break;
    }
}

DexData::~DexData() {
    std::set<IDexAlignmentPart*> all(parts.parts.begin(), parts.parts.end());
    for (DexAlignment* a : ds.alignments)
        for (IDexAlignmentPart* p : a->parts)
            if (p) all.insert(p);
    for (IDexAlignmentPart* p : all) dexDestroy(p);
    for (DexObject* o : ds.objects) dexDestroy(o);
    for (DexSurface* s : ds.surfaces) delete s;
    for (DexAlignment* a : ds.alignments) delete a;
}

DexLayer* dexFindLayer(DexDrawDictionary* dd, const std::u16string& name, bool create) {
    if (name.empty()) {
        if (dd->def >= 0) return dd->layers[dd->def];
        if (!create) return nullptr;
        DexLayer* l = new DexLayer;
        l->name = v(u"Default");
        dd->layers.push_back(l);
        dd->def = int32_t(dd->layers.size()) - 1;
        return l;
    }
    for (DexLayer* l : dd->layers)
        if (l->name.str() == name) return l;
    if (!create) return nullptr;
    DexLayer* l = new DexLayer;
    l->name = v(name);
    dd->layers.push_back(l);
    return l;
}

bool dexAppendItem(DexHorizontalAlignment* h, DexObject* x) {
    if (!x) return false;
    DexIntersectionPoint* last = h->ips.empty() ? nullptr : h->ips.back();
    switch (x->kind) {
    case KindLine2D: {
        auto* ip = new DexIntersectionPoint;
        ip->line = static_cast<DexLine2D*>(x);
        h->ips.push_back(ip);
        return true;
    }
    case KindCurve:
        if (last && !last->line && last->in && !last->curve && !last->out) {
            last->curve = static_cast<DexCurve*>(x);
        } else {
            auto* ip = new DexIntersectionPoint;
            ip->curve = static_cast<DexCurve*>(x);
            h->ips.push_back(ip);
        }
        return true;
    case KindSpiral:
        if (last && !last->line && (last->curve || last->in) && !last->out) {
            last->out = static_cast<DexSpiral*>(x);
        } else {
            auto* ip = new DexIntersectionPoint;
            ip->in = static_cast<DexSpiral*>(x);
            h->ips.push_back(ip);
        }
        return true;
    }
    return false;
}

void dexRegisterPart(DexAlignmentPartsDictionary* d, IDexAlignmentPart* p) {
    if (!p) return;
    for (IDexAlignmentPart* q : d->parts)
        if (q == p) return;
    d->parts.push_back(p);
}

bool dexAdd(DexDataset* ds, DexObject* x) {
    if (!x) return false;
    switch (x->kind) {
    case KindSurface: ds->surfaces.push_back(static_cast<DexSurface*>(x)); return true;
    case KindAlignment: ds->alignments.push_back(static_cast<DexAlignment*>(x)); return true;
    case KindDesignPoint: case KindPolyLine: case KindArea: case KindTextLabel: case KindArc:
        ds->objects.push_back(x);
        return true;
    }
    return false;
}

static std::string utf8(const std::u16string& s) {
    std::string out;
    for (size_t i = 0; i < s.size(); ++i) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < s.size() && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) out += char(c);
        else if (c < 0x800) { out += char(0xC0 | (c >> 6)); out += char(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { out += char(0xE0 | (c >> 12)); out += char(0x80 | ((c >> 6) & 0x3F)); out += char(0x80 | (c & 0x3F)); }
        else { out += char(0xF0 | (c >> 18)); out += char(0x80 | ((c >> 12) & 0x3F)); out += char(0x80 | ((c >> 6) & 0x3F)); out += char(0x80 | (c & 0x3F)); }
    }
    return out;
}

// Effective-value lookup: the object's own properties, else the layer's.
static DexLayer* layerFor(DexObject* o, DexLayer* l) { return l ? l : (o ? o->layer : nullptr); }
static DexDrawLineProperties* ownLine(DexObject* o) {
    return o && o->kind == KindSurface ? &static_cast<DexSurface*>(o)->line : nullptr;
}
static DexDrawAreaProperties* ownArea(DexObject* o) {
    if (o && o->kind == KindArea) return &static_cast<DexArea*>(o)->area;
    if (o && o->kind == KindSurface) return &static_cast<DexSurface*>(o)->area;
    return nullptr;
}

extern "C" {

// ---- strings
v* zx(v* s, const char16_t* text) { return new (s) v(text); }
void acj(v* s) { s->~v(); }
int32_t ack(v* s) { return s ? int32_t(std::char_traits<char16_t>::length(s->ptr)) : 0; }
v* aeu(v* dst, v* src) { *dst = *src; return dst; }

// ---- loader, formats, data
static DexFormatsData formatsTable = {{{CIVIL_FORMAT_ID_EXPORT, "civil-export-xml"}}};

DexParsersLoader* acn(DexParsersLoader* l) { l->data = new DexData; l->settings = DexSettings(); return l; }
void acm(DexParsersLoader* l) { delete l->data; l->data = nullptr; }
DexData* acl(DexParsersLoader* l) { return l->data; }
DexFormatsData* acs() { return &formatsTable; }
DexFormat* act(DexFormatsData* f, FORMAT_ID id) {
    for (DexFormat& fm : f->formats)
        if (fm.id == id) return &fm;
    return nullptr;
}
static bool knownFormat(DexFormat* f) { return f && f == act(&formatsTable, CIVIL_FORMAT_ID_EXPORT); }
EDexResult aco(DexParsersLoader* l, v* path, DexFormat* f, DexData* d) {
    if (!knownFormat(f) || !path) return Failure;
    if (!d) d = l->data;
    return dexRead(utf8(path->str()).c_str(), d);
}
EDexResult adx(DexParsersLoader* l, v* path, DexFormat* f, DexData* d) {
    if (!knownFormat(f) || !path) return Failure;
    if (!d) d = l->data;
    return dexWrite(utf8(path->str()).c_str(), d);
}
DexJobInfo* aew(DexJobInfo* j) { return new (j) DexJobInfo; }
void aev(DexJobInfo*) {}
void aes(DexJobInfo* j, EAngleUnits u) { j->angle = u; }
void aet(DexJobInfo* j, EDistUnits u) { j->dist = u; }
void adz(DexData* d, DexJobInfo* j) { d->job = *j; d->hasJob = true; }
DexDataset* acu(DexData* d) { return &d->ds; }
DexDataset* aln(DexData* d) { return &d->ds; }
DexDrawDictionary* adb(DexData* d) { return &d->dict; }
DexDrawDictionary* alo(DexData* d) { return &d->dict; }
DexAlignmentPartsDictionary* aem(DexData* d) { return &d->parts; }
DexLayer* ace(DexData* d) { return dexFindLayer(&d->dict, u"", true); }

// ---- dataset
int32_t adf(DexDataset* ds) { return int32_t(ds->objects.size()); }
DexObject* ade(DexDataset* ds, int32_t i) { return i >= 0 && size_t(i) < ds->objects.size() ? ds->objects[i] : nullptr; }
int32_t adj(DexDataset* ds) { return int32_t(ds->surfaces.size()); }
DexSurface* adi(DexDataset* ds, int32_t i) { return i >= 0 && size_t(i) < ds->surfaces.size() ? ds->surfaces[i] : nullptr; }
int32_t adv(DexDataset* ds, ECurrentState) { return int32_t(ds->alignments.size()); }
DexAlignment* adu(DexDataset* ds, int32_t i) { return i >= 0 && size_t(i) < ds->alignments.size() ? ds->alignments[i] : nullptr; }
DexAlignment* aeo(DexDataset* ds, v* name) {
    std::u16string n = str(name);
    for (DexAlignment* a : ds->alignments)
        if (a->name.str() == n) return a;
    return nullptr;
}
bool aeb(DexDataset* ds, DexObject* x) { return dexAdd(ds, x); }

// ---- layers
int32_t ada(DexDrawDictionary* dd) { return int32_t(dd->layers.size()); }
DexLayer* acz(DexDrawDictionary* dd, int32_t i) { return i >= 0 && size_t(i) < dd->layers.size() ? dd->layers[i] : nullptr; }
void aed(DexDrawDictionary* dd, DexLayer* l) { if (l) dd->layers.push_back(l); }
bool aec(DexDrawDictionary* dd, int32_t i) {
    if (i < 0 || size_t(i) >= dd->layers.size()) return false;
    dd->def = i;
    return true;
}
DexLayer* vu(DexDrawDictionary* dd) { return dd->def >= 0 ? dd->layers[dd->def] : nullptr; }
DexLayer* wc(DexDrawDictionary* dd, v* name, bool create, bool) { return dexFindLayer(dd, str(name), create); }
void* aei(uint64_t) { return allocate<DexLayer>(); }
DexLayer* aeg(DexLayer* l) { return new (l) DexLayer; }
v* acg(DexLayer* l) { return &l->name; }
bool acy(DexLayer* l) { return l->visible; }
void aef(DexLayer* l, uint32_t colour) { l->colour = colour; }
void aee(DexLayer* l, EDexDrawType t, IDexDrawProperties* p) {
    if (!p) return;
    if (t == DrawPoint) l->point = *reinterpret_cast<DexDrawPointProperties*>(p);
    else if (t == DrawLine) l->line = *reinterpret_cast<DexDrawLineProperties*>(p);
    else if (t == DrawArea) l->area = *reinterpret_cast<DexDrawAreaProperties*>(p);
}
DexLayer* abv(DexObject* o, DexData* d, bool orDefault) {
    if (o && o->layer) return o->layer;
    return orDefault && d ? ace(d) : nullptr;
}
void vv(DexObject* o, DexLayer* l, bool) { o->layer = l; }

// ---- draw properties
void* aba(uint64_t) { return allocate<DexDrawPointProperties>(); }
DexDrawPointProperties* aay(DexDrawPointProperties* p) { return new (p) DexDrawPointProperties; }
void aaw(DexDrawPointProperties* p, EMarkStyleType m) { p->mark = m; p->hasMark = true; }

void* abq(uint64_t) { return allocate<DexDrawLineProperties>(); }
DexDrawLineProperties* abo(DexDrawLineProperties* p) { return new (p) DexDrawLineProperties; }
void aav(DexDrawLineProperties* p, uint8_t w) { p->weight = w; p->hasWeight = true; }
void abm(DexDrawLineProperties* p, EDashStyleType s) { p->dash = s; p->hasDash = true; }

void* abk(uint64_t) { return allocate<DexDrawAreaProperties>(); }
DexDrawAreaProperties* abi(DexDrawAreaProperties* p) { return new (p) DexDrawAreaProperties; }
void abe(DexDrawAreaProperties* p, int16_t t) { p->transparency = t; p->hasTransparency = true; }
void abg(DexDrawAreaProperties* p, EFillStyleType f) { p->fill = f; p->hasFill = true; }

EStyleDefinitionObject acf(EDexDrawType, DexObject* o, uint32_t* colour, DexLayer* l, DexBlockInsert*) {
    DexLayer* ly = layerFor(o, l);
    *colour = ly ? ly->colour : 0;
    return ByLayer;
}
EStyleDefinitionObject abb(EDexDrawType, DexObject* o, EMarkStyleType* m, DexLayer* l, DexBlockInsert*) {
    DexLayer* ly = layerFor(o, l);
    *m = ly && ly->point.hasMark ? EMarkStyleType(ly->point.mark) : MarkNull;
    return ByLayer;
}
EStyleDefinitionObject abt(EDexDrawType, DexObject* o, uint8_t* w, DexLayer* l, DexBlockInsert*) {
    if (DexDrawLineProperties* p = ownLine(o); p && p->hasWeight) { *w = p->weight; return ByObject; }
    DexLayer* ly = layerFor(o, l);
    *w = ly && ly->line.hasWeight ? ly->line.weight : 0;
    return ByLayer;
}
EStyleDefinitionObject abu(EDexDrawType, DexObject* o, EDashStyleType* s, DexLayer* l, DexBlockInsert*) {
    if (DexDrawLineProperties* p = ownLine(o); p && p->hasDash) { *s = EDashStyleType(p->dash); return ByObject; }
    DexLayer* ly = layerFor(o, l);
    *s = ly && ly->line.hasDash ? EDashStyleType(ly->line.dash) : DashNull;
    return ByLayer;
}
EStyleDefinitionObject abr(EDexDrawType, DexObject* o, int16_t* tr, DexLayer* l, DexBlockInsert*) {
    if (DexDrawAreaProperties* p = ownArea(o); p && p->hasTransparency) { *tr = p->transparency; return ByObject; }
    DexLayer* ly = layerFor(o, l);
    *tr = ly && ly->area.hasTransparency ? ly->area.transparency : 0;
    return ByLayer;
}
EStyleDefinitionObject dex_abs(EDexDrawType, DexObject* o, EFillStyleType* f, DexLayer* l, DexBlockInsert*) {
    if (DexDrawAreaProperties* p = ownArea(o); p && p->hasFill) { *f = EFillStyleType(p->fill); return ByObject; }
    DexLayer* ly = layerFor(o, l);
    *f = ly && ly->area.hasFill ? EFillStyleType(ly->area.fill) : FillNone;
    return ByLayer;
}

// ---- positions and stations
DexPosition3D* aar(DexPosition3D* p) { return new (p) DexPosition3D; }
void aan(DexPosition3D* p, double x) { p->x = x; }
void aao(DexPosition3D* p, double y) { p->y = y; }
void aap(DexPosition3D* p, double z) { p->z = z; }
double vx(DexPosition3D* p) { return p->x; }
double vy(DexPosition3D* p) { return p->y; }
double vw(DexPosition3D* p) { return p->z; }
double aam(double metres, EDistUnits u) {
    switch (u) {
    case Feet: return metres / 0.3048;
    case USFeet: return metres * 3937.0 / 1200.0;
    default: return metres;
    }
}
double aak(DexPosition2D* p) { return p->x; }
double aal(DexPosition2D* p) { return p->y; }
DexStation* aas(DexStation* s, uint32_t number, EDexCSType cs) {
    new (s) DexStation;
    s->number = number;
    s->cs = cs;
    return s;
}
void aat(DexStation* s, double x, double y, double z) { s->pos.x = x; s->pos.y = y; s->pos.z = z; }
void aau(DexStation* s) { s->~DexStation(); }
v* aae(DexStation* s) { return &s->name; }

// ---- design point
void* aai(uint64_t) { return allocate<DexDesignPoint>(); }
DexDesignPoint* aag(DexDesignPoint* p) { return new (p) DexDesignPoint; }
void aaf(DexDesignPoint* p, DexStation* s) { p->station = *s; }
DexStation* aaj(DexDesignPoint* p) { return &p->station; }

// ---- polyline, area
void* xk(uint64_t) { return allocate<DexPolyLine>(); }
DexPolyLine* xi(DexPolyLine* p, bool closed) { return new (p) DexPolyLine(KindPolyLine, closed); }
bool adc(DexPolyLine* p) { return p->closed; }
void xt(DexPolyLine* p, DexStation* s, bool skipRepeat) {
    if (skipRepeat && !p->vertices.empty()) {
        const DexPosition3D& b = p->vertices.back().pos;
        if (b.x == s->pos.x && b.y == s->pos.y && b.z == s->pos.z) return;
    }
    p->vertices.push_back(*s);
}
int32_t xr(DexPolyLine* p) { return int32_t(p->vertices.size()); }
DexStation* xq(DexPolyLine* p, int32_t i) { return i >= 0 && size_t(i) < p->vertices.size() ? &p->vertices[i] : nullptr; }
void* xp(uint64_t) { return allocate<DexArea>(); }
DexArea* xn(DexArea* a, bool closed) { return new (a) DexArea(closed); }
void xm(DexArea* a, DexDrawAreaProperties* p) { a->area = *p; }

// ---- text label
void* xb(uint64_t) { return allocate<DexTextLabel>(); }
DexTextLabel* wz(DexTextLabel* t) { return new (t) DexTextLabel; }
bool wd(DexTextLabel* t) { return t->flags[0]; }
bool we(DexTextLabel* t) { return t->flags[1]; }
bool wf(DexTextLabel* t) { return t->flags[2]; }
bool wg(DexTextLabel* t) { return t->flags[3]; }
bool wh(DexTextLabel* t) { return t->flags[4]; }
void wo(DexTextLabel* t, bool b) { t->flags[0] = b; }
void wp(DexTextLabel* t, bool b) { t->flags[1] = b; }
void wq(DexTextLabel* t, bool b) { t->flags[2] = b; }
void wr(DexTextLabel* t, bool b) { t->flags[3] = b; }
void ws(DexTextLabel* t, bool b) { t->flags[4] = b; }
double wi(DexTextLabel* t) { return t->height; }
void wt(DexTextLabel* t, double h) { t->height = h; }
double wk(DexTextLabel* t) { return t->rotation; }
void wv(DexTextLabel* t, double a) { t->rotation = a; }
TInsertionPoint* wj(DexTextLabel* t, TInsertionPoint* out) { *out = t->ip; return out; }
void wu(DexTextLabel* t, TInsertionPoint* ip) { t->ip = *ip; }
DexStation* wl(DexTextLabel* t) { return &t->origin; }
void ww(DexTextLabel* t, DexStation* s) { t->origin = *s; }
v* wm(DexTextLabel* t) { return &t->text; }
void wx(DexTextLabel* t, v* s) { t->text = v(str(s)); }
v* wn(DexTextLabel* t) { return &t->font; }
void wy(DexTextLabel* t, v* s) { t->font = v(str(s)); }

// ---- arc
void* xh(uint64_t) { return allocate<DexArc>(); }
DexArc* xf(DexArc* a) { return new (a) DexArc; }
void xc(DexArc* a, EADataType t, double val) { if (t >= 0 && t < 7) a->data[t] = val; }
void xd(DexArc* a, bool turn) { a->turn = turn; }
void xe(DexArc* a, DexStation* s) { a->start = *s; }

// ---- surface
void* ye(uint64_t) { return allocate<DexSurface>(); }
DexSurface* yc(DexSurface* s) { return new (s) DexSurface; }
void ya(DexSurface* s, uint64_t n) { s->positions.reserve(n); }
void yb(DexSurface* s, uint64_t n) { s->triangles.reserve(n); }
int32_t xz(DexSurface* s, DexPosition3D* p) { s->positions.push_back(*p); return int32_t(s->positions.size()) - 1; }
DexTriangle* xx(DexTriangle* t, int32_t* a, int32_t* b, int32_t* c) {
    new (t) DexTriangle;
    t->p[0] = *a; t->p[1] = *b; t->p[2] = *c;
    return t;
}
void xy(DexSurface* s, DexTriangle* t) { s->triangles.push_back(*t); }
DexBreakline* vt(DexBreakline* b, EDexBreaklineType t, bool closed) { return new (b) DexBreakline(t, closed); }
void xs(DexSurface* s, SharedBreakline* sp) { if (sp && sp->px) s->breaklines.push_back(std::move(*sp->px)); }
void xu(DexSurface* s, DexDrawLineProperties* p) { s->line = *p; }
void xv(DexSurface* s, DexDrawAreaProperties* p) { s->area = *p; }
void xw(DexSurface* s, DexLayer* l) { s->layer = l; }
int32_t yk(DexSurface* s) { return int32_t(s->positions.size()); }
DexPosition3D* yj(DexSurface* s, int32_t i) { return i >= 0 && size_t(i) < s->positions.size() ? &s->positions[i] : nullptr; }
int32_t yi(DexSurface* s) { return int32_t(s->triangles.size()); }
DexTriangle* yh(DexSurface* s, int32_t i) { return i >= 0 && size_t(i) < s->triangles.size() ? &s->triangles[i] : nullptr; }
bool yg(DexTriangle* t) { return t->display; }
int32_t yf(DexTriangle* t, EPositionNumber n) { return n >= 0 && n < 3 ? t->p[n] : -1; }

// ---- alignment, parts
void* aer(uint64_t) { return allocate<DexAlignment>(); }
DexAlignment* aep(DexAlignment* a) { return new (a) DexAlignment; }
DexLayer* aej(DexAlignment* a) { return a->layer; }
void aek(DexAlignment* a, DexLayer* l) { a->layer = l; }
IDexAlignmentPart* adt(DexAlignment* a, EDexAlignmentPartType t) { return t == PartHorizontal || t == PartVertical ? a->parts[t] : nullptr; }
void ael(DexAlignment* a, IDexAlignmentPart* p) {
    if (!p) return;
    if (p->kind == KindHorizontalAlignment) a->parts[PartHorizontal] = p;
    else if (p->kind == KindVerticalAlignment) a->parts[PartVertical] = p;
}
void aen(DexAlignmentPartsDictionary* d, IDexAlignmentPart* p) { dexRegisterPart(d, p); }

// ---- horizontal part
void* yw(uint64_t) { return allocate<DexHorizontalAlignment>(); }
DexHorizontalAlignment* yu(DexHorizontalAlignment* h) { return new (h) DexHorizontalAlignment; }
bool yt(DexHorizontalAlignment* h, IDexAlignmentObjInterface* x) { return dexAppendItem(h, reinterpret_cast<DexObject*>(x)); }
int32_t ys(DexHorizontalAlignment* h) { return int32_t(h->ips.size()); }
IDexAlignmentObjInterface* adr(DexHorizontalAlignment* h, int32_t i) {
    return i >= 0 && size_t(i) < h->ips.size() ? reinterpret_cast<IDexAlignmentObjInterface*>(h->ips[i]) : nullptr;
}
DexLine2D* adq(DexIntersectionPoint* ip) { return ip->line; }
DexSpiral* adn(DexIntersectionPoint* ip) { return ip->in; }
DexCurve* ado(DexIntersectionPoint* ip) { return ip->curve; }
DexSpiral* adp(DexIntersectionPoint* ip) { return ip->out; }

void* aab(uint64_t) { return allocate<DexLine2D>(); }
DexLine2D* zz(DexLine2D* l) { return new (l) DexLine2D; }
void zy(DexLine2D* l, ELinePositionType t, double x, double y, v* name) {
    if (t < 0 || t > 1) return;
    l->pos[t].x = x; l->pos[t].y = y; l->names[t] = v(str(name));
}
void zw(DexLine2D* l, ELineDataType t, double val) { if (t >= 0 && t < 4) l->data[t] = val; }
DexPosition2D* aac(DexLine2D* l, ELinePositionType t) { return t >= 0 && t < 2 ? &l->pos[t] : nullptr; }

void* zo(uint64_t) { return allocate<DexCurve>(); }
DexCurve* zm(DexCurve* c) { return new (c) DexCurve; }
void zl(DexCurve* c, ECurvePositionType t, double x, double y, v* name) {
    if (t < 0 || t > 3) return;
    c->pos[t].x = x; c->pos[t].y = y; c->names[t] = v(str(name));
}
void zj(DexCurve* c, ECurveDataType t, double val) { if (t >= 0 && t < 7) c->data[t] = val; }
void zk(DexCurve* c, bool turn) { c->turn = turn; }
DexPosition2D* zq(DexCurve* c, ECurvePositionType t) { return t >= 0 && t < 4 ? &c->pos[t] : nullptr; }
double zr(DexCurve* c, ECurveDataType t) { return t >= 0 && t < 7 ? c->data[t] : 0; }

void* ze(uint64_t) { return allocate<DexSpiral>(); }
DexSpiral* zc(DexSpiral* s) { return new (s) DexSpiral; }
void za(DexSpiral* s, ESpiralPositionType t, double x, double y, v* name) {
    if (t < 0 || t > 2) return;
    s->pos[t].x = x; s->pos[t].y = y; s->names[t] = v(str(name));
}
void yy(DexSpiral* s, ESpiralDataType t, double val) { if (t >= 0 && t < 7) s->data[t] = val; }
void zb(DexSpiral* s, ESpiralType t) { s->type = t; }
double zg(DexSpiral* s, ESpiralDataType t) { return t >= 0 && t < 7 ? s->data[t] : 0; }
ESpiralType zh(DexSpiral* s) { return ESpiralType(s->type); }
bool zf(DexSpiral* s) { return s->turn; }

// ---- vertical part
void* yr(uint64_t) { return new DexVerticalAlignment; }
void ym(DexVerticalAlignment* va) { va->~DexVerticalAlignment(); }
int32_t dex_yn(DexVerticalAlignment* va) { return int32_t(va->sections.size()); }
DexLongSection* adm(DexVerticalAlignment* va, int32_t i) { return i >= 0 && size_t(i) < va->sections.size() ? va->sections[i] : nullptr; }
void yp(DexVerticalAlignment* va, DexLongSection* ls) { if (ls) va->sections.push_back(ls); }
void* zv(uint64_t) { return allocate<DexLongSection>(); }
DexLongSection* zt(DexLongSection* ls, ELSType t) { return new (ls) DexLongSection(t); }
void zs(DexLongSection* ls, ELSDataType t, double val) { if (t >= 0 && t < 4) ls->data[t] = val; }
ELSType adk(DexLongSection* ls) { return ELSType(ls->type); }
double adl(DexLongSection* ls, ELSDataType t) { return t >= 0 && t < 4 ? ls->data[t] : 0; }

} // extern "C"
