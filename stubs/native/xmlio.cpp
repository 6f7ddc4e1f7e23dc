// Stand-in for the exchange-data library: the loader, which reads and writes the one exchange
// format (README.md): a plain XML file, one element per object, attributes for values.
// A small hand-written XML reader (elements, attributes, entities, comments, declaration)
// and writer; distances in the file are metres.
#include "model.h"
#include <cmath>
#include <cstdio>
#include <map>
#include <memory>
#include <set>

namespace {

// ---------------------------------------------------------------- UTF-8 <-> UTF-16

std::u16string fromUtf8(const std::string& s) {
    std::u16string out;
    for (size_t i = 0; i < s.size();) {
        unsigned char c = s[i];
        uint32_t cp; int n;
        if (c < 0x80) { cp = c; n = 1; }
        else if ((c >> 5) == 6) { cp = c & 0x1F; n = 2; }
        else if ((c >> 4) == 14) { cp = c & 0x0F; n = 3; }
        else { cp = c & 0x07; n = 4; }
        for (int k = 1; k < n && i + k < s.size(); ++k) cp = (cp << 6) | (s[i + k] & 0x3F);
        i += n;
        if (cp >= 0x10000) {
            cp -= 0x10000;
            out += char16_t(0xD800 + (cp >> 10));
            out += char16_t(0xDC00 + (cp & 0x3FF));
        } else out += char16_t(cp);
    }
    return out;
}

void putUtf8(std::string& out, uint32_t c) {
    if (c < 0x80) out += char(c);
    else if (c < 0x800) { out += char(0xC0 | (c >> 6)); out += char(0x80 | (c & 0x3F)); }
    else if (c < 0x10000) { out += char(0xE0 | (c >> 12)); out += char(0x80 | ((c >> 6) & 0x3F)); out += char(0x80 | (c & 0x3F)); }
    else { out += char(0xF0 | (c >> 18)); out += char(0x80 | ((c >> 12) & 0x3F)); out += char(0x80 | ((c >> 6) & 0x3F)); out += char(0x80 | (c & 0x3F)); }
}

std::string toUtf8(const std::u16string& s) {
    std::string out;
    for (size_t i = 0; i < s.size(); ++i) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < s.size() && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        putUtf8(out, c);
    }
    return out;
}

// ---------------------------------------------------------------- XML tree

struct Node {
    std::string name;
    std::vector<std::pair<std::string, std::string>> attrs;
    std::vector<Node> children;
    const std::string* attr(const char* n) const {
        for (auto& a : attrs)
            if (a.first == n) return &a.second;
        return nullptr;
    }
};

struct BadFile {};   // thrown on malformed XML or bad values

class Parser {
public:
    explicit Parser(const std::string& t) : s(t) {}
    Node parseDocument() {
        if (s.compare(0, 3, "\xEF\xBB\xBF") == 0) i = 3;
        skipMisc();
        Node root = element();
        skipMisc();
        if (i != s.size()) throw BadFile();
        return root;
    }
private:
    const std::string& s;
    size_t i = 0;

    bool at(const char* p) const { return s.compare(i, std::strlen(p), p) == 0; }
    void skipTo(const char* p) {
        size_t k = s.find(p, i);
        if (k == std::string::npos) throw BadFile();
        i = k + std::strlen(p);
    }
    void skipSpace() { while (i < s.size() && std::strchr(" \t\r\n", s[i])) ++i; }
    void skipMisc() {            // whitespace, comments, declarations, doctype
        for (;;) {
            skipSpace();
            if (at("<?")) skipTo("?>");
            else if (at("<!--")) skipTo("-->");
            else if (at("<!")) skipTo(">");
            else return;
        }
    }
    std::string name() {
        size_t b = i;
        while (i < s.size() && !std::strchr(" \t\r\n/>=", s[i])) ++i;
        if (i == b) throw BadFile();
        return s.substr(b, i - b);
    }
    std::string decode(const std::string& raw) {
        std::string out;
        for (size_t k = 0; k < raw.size(); ++k) {
            if (raw[k] != '&') { out += raw[k]; continue; }
            size_t e = raw.find(';', k);
            if (e == std::string::npos) throw BadFile();
            std::string ent = raw.substr(k + 1, e - k - 1);
            if (ent == "lt") out += '<';
            else if (ent == "gt") out += '>';
            else if (ent == "amp") out += '&';
            else if (ent == "quot") out += '"';
            else if (ent == "apos") out += '\'';
            else if (ent.size() > 1 && ent[0] == '#')
                putUtf8(out, uint32_t(ent[1] == 'x' ? std::strtoul(ent.c_str() + 2, nullptr, 16)
                                                    : std::strtoul(ent.c_str() + 1, nullptr, 10)));
            else throw BadFile();
            k = e;
        }
        return out;
    }
    Node element() {
        if (!at("<")) throw BadFile();
        ++i;
        Node n;
        n.name = name();
        for (;;) {
            skipSpace();
            if (at("/>")) { i += 2; return n; }
            if (at(">")) { ++i; break; }
            std::string an = name();
            skipSpace();
            if (!at("=")) throw BadFile();
            ++i;
            skipSpace();
            if (i >= s.size() || (s[i] != '"' && s[i] != '\'')) throw BadFile();
            char q = s[i++];
            size_t e = s.find(q, i);
            if (e == std::string::npos) throw BadFile();
            n.attrs.emplace_back(an, decode(s.substr(i, e - i)));
            i = e + 1;
        }
        for (;;) {                   // content: child elements; text is ignored
            while (i < s.size() && s[i] != '<') ++i;
            if (i >= s.size()) throw BadFile();
            if (at("</")) {
                i += 2;
                if (name() != n.name) throw BadFile();
                skipSpace();
                if (!at(">")) throw BadFile();
                ++i;
                return n;
            }
            if (at("<!--")) skipTo("-->");
            else if (at("<![CDATA[")) skipTo("]]>");
            else if (at("<?")) skipTo("?>");
            else n.children.push_back(element());
        }
    }
};

// ---------------------------------------------------------------- enum names

const char* const csNames[] = {"local", "grid", "geodetic"};
const char* const markNames[] = {"null", "cross", "circle", "rightTriangle", "downTriangle",
    "leftTriangle", "rhomb", "diamMetr", "diamMetrC", "rightTriangleLine", "downTriangleLine",
    "leftTriangleLine", "rhombLine", "diamMetrLine", "diamMetrCLine"};
const char* const dashNames[] = {"null", "dotted", "deepDotted", "dashDot", "dashed"};
const char* const fillNames[] = {"none", "solid", "crossHatchA", "crossHatchB", "crossHatchC", "sand"};
const char* const breaklineNames[] = {"hard", "soft", "contour", "hull", "hole", "island", "void"};
const char* const spiralNames[] = {"undefined", "clothoid"};
const char* const lsNames[] = {"", "straight", "arc", "parabola"};
const char* const distNames[] = {"meters", "feet", "usFeet"};
const char* const angleNames[] = {"radians", "degrees", "grads"};
const char* const curvePosNames[] = {"Start", "End", "Center", "PI"};
const char* const curveDataNames[] = {"radius", "length", "delta", "dirStart", "dirEnd", "staStart", "staEnd"};
const char* const spiralDataNames[] = {"radiusStart", "radiusEnd", "length", "dirStart", "dirEnd", "staStart", "staEnd"};
const char* const lineDataNames[] = {"length", "direction", "staStart", "staEnd"};
const char* const lsDataNames[] = {"station", "height", "length", "radius"};

template <size_t N> int enumOf(const std::string& s, const char* const (&names)[N]) {
    for (size_t k = 0; k < N; ++k)
        if (*names[k] && s == names[k]) return int(k);
    throw BadFile();
}

// ---------------------------------------------------------------- reading

struct Reader {
    DexData* d;

    double num(const Node& n, const char* a, double def = 0) {
        const std::string* s = n.attr(a);
        if (!s) return def;
        char* e = nullptr;
        double x = std::strtod(s->c_str(), &e);
        if (s->empty() || *e) throw BadFile();
        return x;
    }
    bool flag(const Node& n, const char* a, bool def = false) {
        const std::string* s = n.attr(a);
        if (!s) return def;
        if (*s == "true" || *s == "1") return true;
        if (*s == "false" || *s == "0") return false;
        throw BadFile();
    }
    std::u16string text(const Node& n, const char* a) {
        const std::string* s = n.attr(a);
        return s ? fromUtf8(*s) : std::u16string();
    }
    template <size_t N> int pick(const Node& n, const char* a, const char* const (&names)[N], int def) {
        const std::string* s = n.attr(a);
        return s ? enumOf(*s, names) : def;
    }
    void layerOf(const Node& n, DexObject* o) {
        if (const std::string* s = n.attr("layer")) o->layer = dexFindLayer(&d->dict, fromUtf8(*s), true);
    }
    void station(const Node& n, DexStation& st) {
        st.pos.x = num(n, "x"); st.pos.y = num(n, "y"); st.pos.z = num(n, "z");
        st.number = uint32_t(num(n, "number"));
        st.cs = pick(n, "cs", csNames, CSLocal);
        st.name = v(text(n, "name"));
    }
    void pointProps(const Node& n, DexDrawPointProperties& p) {
        if (n.attr("mark")) { p.mark = pick(n, "mark", markNames, 0); p.hasMark = true; }
    }
    void lineProps(const Node& n, DexDrawLineProperties& p) {
        if (n.attr("weight")) { p.weight = uint8_t(num(n, "weight")); p.hasWeight = true; }
        if (n.attr("dash")) { p.dash = pick(n, "dash", dashNames, 0); p.hasDash = true; }
    }
    void areaProps(const Node& n, DexDrawAreaProperties& p) {
        if (n.attr("transparency")) { p.transparency = int16_t(num(n, "transparency")); p.hasTransparency = true; }
        if (n.attr("fill")) { p.fill = pick(n, "fill", fillNames, 0); p.hasFill = true; }
    }
    void vertices(const Node& n, DexPolyLine& pl, const char* other = nullptr) {
        for (const Node& c : n.children) {
            if (c.name == "Vertex") { pl.vertices.emplace_back(); station(c, pl.vertices.back()); }
            else if (!other || c.name != other) throw BadFile();
        }
    }
    template <size_t N> void positions(const Node& n, DexPosition2D* pos, v* names, const char* const (&tags)[N]) {
        for (const Node& c : n.children) {
            int k = enumOf(c.name, tags);
            pos[k].x = num(c, "x"); pos[k].y = num(c, "y");
            names[k] = v(text(c, "name"));
        }
    }

    void layer(const Node& n) {
        DexLayer* l = dexFindLayer(&d->dict, text(n, "name"), true);
        l->visible = flag(n, "visible", true);
        if (const std::string* c = n.attr("color")) {
            if (c->size() != 7 || (*c)[0] != '#') throw BadFile();
            uint32_t rgb = uint32_t(std::strtoul(c->c_str() + 1, nullptr, 16));
            l->colour = ((rgb >> 16) & 0xFF) | (rgb & 0xFF00) | ((rgb & 0xFF) << 16);
        }
        if (flag(n, "default"))
            for (size_t k = 0; k < d->dict.layers.size(); ++k)
                if (d->dict.layers[k] == l) d->dict.def = int32_t(k);
        for (const Node& c : n.children) {
            if (c.name == "PointProps") pointProps(c, l->point);
            else if (c.name == "LineProps") lineProps(c, l->line);
            else if (c.name == "AreaProps") areaProps(c, l->area);
            else throw BadFile();
        }
    }

    DexObject* object(const Node& n) {
        if (n.name == "DesignPoint") {
            auto o = std::make_unique<DexDesignPoint>();
            station(n, o->station);
            layerOf(n, o.get());
            return o.release();
        }
        if (n.name == "PolyLine") {
            auto o = std::make_unique<DexPolyLine>(KindPolyLine, flag(n, "closed"));
            vertices(n, *o);
            layerOf(n, o.get());
            return o.release();
        }
        if (n.name == "Area") {
            auto o = std::make_unique<DexArea>(flag(n, "closed", true));
            vertices(n, *o, "AreaProps");
            for (const Node& c : n.children)
                if (c.name == "AreaProps") areaProps(c, o->area);
            layerOf(n, o.get());
            return o.release();
        }
        if (n.name == "TextLabel") {
            auto o = std::make_unique<DexTextLabel>();
            o->text = v(text(n, "text"));
            o->font = v(text(n, "font"));
            o->height = num(n, "height");
            o->rotation = num(n, "rotation");
            o->ip.horz = int32_t(num(n, "horz"));
            o->ip.vert = int32_t(num(n, "vert"));
            const char* f[] = {"bold", "italic", "underline", "box", "opaque"};
            for (int k = 0; k < 5; ++k) o->flags[k] = flag(n, f[k]);
            station(n, o->origin);
            layerOf(n, o.get());
            return o.release();
        }
        if (n.name == "Arc") {
            auto o = std::make_unique<DexArc>();
            for (int k = 0; k < 7; ++k) o->data[k] = num(n, curveDataNames[k]);
            o->turn = flag(n, "turn");
            station(n, o->start);
            layerOf(n, o.get());
            return o.release();
        }
        if (n.name == "Surface") {
            auto o = std::make_unique<DexSurface>();
            for (const Node& c : n.children) {
                if (c.name == "Position") o->positions.push_back({num(c, "x"), num(c, "y"), num(c, "z")});
                else if (c.name == "Triangle") {
                    DexTriangle t;
                    t.p[0] = int32_t(num(c, "a")); t.p[1] = int32_t(num(c, "b")); t.p[2] = int32_t(num(c, "c"));
                    t.display = flag(c, "display", true);
                    o->triangles.push_back(t);
                } else if (c.name == "Breakline") {
                    DexBreakline b(pick(c, "type", breaklineNames, BLHard), flag(c, "closed"));
                    vertices(c, b);
                    o->breaklines.push_back(b);
                } else if (c.name == "LineProps") lineProps(c, o->line);
                else if (c.name == "AreaProps") areaProps(c, o->area);
                else throw BadFile();
            }
            for (const DexTriangle& t : o->triangles)
                for (int32_t p : t.p)
                    if (p < 0 || size_t(p) >= o->positions.size()) throw BadFile();
            layerOf(n, o.get());
            return o.release();
        }
        if (n.name == "Alignment") {
            auto o = std::make_unique<DexAlignment>();
            o->name = v(text(n, "name"));
            layerOf(n, o.get());
            for (const Node& c : n.children) {
                IDexAlignmentPart* p = part(c);
                if (!p) throw BadFile();
                o->parts[p->kind == KindHorizontalAlignment ? PartHorizontal : PartVertical] = p;
            }
            return o.release();
        }
        return nullptr;
    }

    // Builds a horizontal or vertical part and registers it in the parts dictionary (owner).
    IDexAlignmentPart* part(const Node& n) {
        if (n.name == "Horizontal") {
            auto h = new DexHorizontalAlignment;
            dexRegisterPart(&d->parts, h);
            h->name = v(text(n, "name"));
            for (const Node& ipn : n.children) {
                if (ipn.name != "IP") throw BadFile();
                auto ip = new DexIntersectionPoint;
                h->ips.push_back(ip);
                for (const Node& c : ipn.children) {
                    if (c.name == "Line" && !ip->line) {
                        ip->line = new DexLine2D;
                        for (int k = 0; k < 4; ++k) ip->line->data[k] = num(c, lineDataNames[k]);
                        static const char* const tags[] = {"Start", "End"};
                        positions(c, ip->line->pos, ip->line->names, tags);
                    } else if (c.name == "Curve" && !ip->curve) {
                        ip->curve = new DexCurve;
                        for (int k = 0; k < 7; ++k) ip->curve->data[k] = num(c, curveDataNames[k]);
                        ip->curve->turn = flag(c, "turn");
                        positions(c, ip->curve->pos, ip->curve->names, curvePosNames);
                    } else if ((c.name == "SpiralIn" && !ip->in) || (c.name == "SpiralOut" && !ip->out)) {
                        DexSpiral* s = new DexSpiral;
                        (c.name == "SpiralIn" ? ip->in : ip->out) = s;
                        for (int k = 0; k < 7; ++k) s->data[k] = num(c, spiralDataNames[k]);
                        s->turn = flag(c, "turn");
                        s->type = pick(c, "type", spiralNames, Clothoid);
                        static const char* const tags[] = {"Start", "End", "PI"};
                        positions(c, s->pos, s->names, tags);
                    } else throw BadFile();
                }
                if (ip->line && (ip->curve || ip->in || ip->out)) throw BadFile();
            }
            return h;
        }
        if (n.name == "Vertical") {
            auto va = new DexVerticalAlignment;
            dexRegisterPart(&d->parts, va);
            va->name = v(text(n, "name"));
            for (const Node& c : n.children) {
                if (c.name != "LongSection") throw BadFile();
                auto ls = new DexLongSection(pick(c, "type", lsNames, LSStraight));
                va->sections.push_back(ls);
                for (int k = 0; k < 4; ++k) ls->data[k] = num(c, lsDataNames[k]);
            }
            return va;
        }
        return nullptr;
    }

    void document(const Node& root) {
        if (root.name != "DexData") throw BadFile();
        for (const Node& c : root.children) {
            if (c.name == "Job") {
                d->job.dist = pick(c, "distUnits", distNames, Meters);
                d->job.angle = pick(c, "angleUnits", angleNames, Degrees);
                d->hasJob = true;
            } else if (c.name == "Layer") layer(c);
            else if (DexObject* o = object(c)) dexAdd(&d->ds, o);
            else if (!part(c)) throw BadFile();
        }
    }
};

// ---------------------------------------------------------------- writing

struct Writer {
    std::string out;

    static std::string number(double x) {
        if (std::isinf(x)) return x > 0 ? "inf" : "-inf";
        char buf[40];
        std::snprintf(buf, sizeof buf, "%.15g", x);
        if (std::strtod(buf, nullptr) != x) std::snprintf(buf, sizeof buf, "%.17g", x);
        return buf;
    }
    void attr(const char* n, const std::string& val) {
        out += ' '; out += n; out += "=\"";
        for (unsigned char c : val) {
            switch (c) {
            case '&': out += "&amp;"; break;
            case '<': out += "&lt;"; break;
            case '>': out += "&gt;"; break;
            case '"': out += "&quot;"; break;
            default:
                if (c < 0x20) { out += "&#" + std::to_string(c) + ";"; }
                else out += char(c);
            }
        }
        out += '"';
    }
    void attr(const char* n, double x) { attr(n, number(x)); }
    void attr(const char* n, const v& s) { attr(n, toUtf8(s.str())); }
    void flag(const char* n, bool b) { attr(n, std::string(b ? "true" : "false")); }
    void open(int depth, const char* n) { out.append(size_t(depth) * 2, ' '); out += '<'; out += n; }
    void close(int depth, const char* n) { out.append(size_t(depth) * 2, ' '); out += "</"; out += n; out += ">\n"; }

    void layerRef(const DexObject* o) { if (o->layer) attr("layer", o->layer->name); }
    void station(const DexStation& s) {
        if (!s.name.empty()) attr("name", s.name);
        if (s.number) attr("number", double(s.number));
        if (s.cs != CSLocal && s.cs >= 0 && s.cs < 3) attr("cs", std::string(csNames[s.cs]));
        attr("x", s.pos.x); attr("y", s.pos.y); attr("z", s.pos.z);
    }
    void vertices(int depth, const std::vector<DexStation>& vs) {
        for (const DexStation& s : vs) { open(depth, "Vertex"); station(s); out += "/>\n"; }
    }
    void lineProps(int depth, const DexDrawLineProperties& p) {
        if (!p.hasWeight && !p.hasDash) return;
        open(depth, "LineProps");
        if (p.hasWeight) attr("weight", double(p.weight));
        if (p.hasDash) attr("dash", std::string(dashNames[p.dash]));
        out += "/>\n";
    }
    void areaProps(int depth, const DexDrawAreaProperties& p) {
        if (!p.hasTransparency && !p.hasFill) return;
        open(depth, "AreaProps");
        if (p.hasTransparency) attr("transparency", double(p.transparency));
        if (p.hasFill) attr("fill", std::string(fillNames[p.fill]));
        out += "/>\n";
    }
    template <size_t N> void positions(int depth, const DexPosition2D* pos, const v* names, const char* const (&tags)[N]) {
        for (size_t k = 0; k < N; ++k) {
            open(depth, tags[k]);
            if (!names[k].empty()) attr("name", names[k]);
            attr("x", pos[k].x); attr("y", pos[k].y);
            out += "/>\n";
        }
    }
    void spiral(int depth, const char* tag, const DexSpiral* s) {
        open(depth, tag);
        attr("type", std::string(spiralNames[s->type == Clothoid ? 1 : 0]));
        for (int k = 0; k < 7; ++k) attr(spiralDataNames[k], s->data[k]);
        flag("turn", s->turn);
        out += ">\n";
        static const char* const tags[] = {"Start", "End", "PI"};
        positions(depth + 1, s->pos, s->names, tags);
        close(depth, tag);
    }
    void part(int depth, const IDexAlignmentPart* p) {
        if (p->kind == KindHorizontalAlignment) {
            auto h = static_cast<const DexHorizontalAlignment*>(p);
            open(depth, "Horizontal");
            if (!h->name.empty()) attr("name", h->name);
            out += ">\n";
            for (const DexIntersectionPoint* ip : h->ips) {
                open(depth + 1, "IP"); out += ">\n";
                if (const DexLine2D* l = ip->line) {
                    open(depth + 2, "Line");
                    for (int k = 0; k < 4; ++k) attr(lineDataNames[k], l->data[k]);
                    out += ">\n";
                    static const char* const tags[] = {"Start", "End"};
                    positions(depth + 3, l->pos, l->names, tags);
                    close(depth + 2, "Line");
                }
                if (ip->in) spiral(depth + 2, "SpiralIn", ip->in);
                if (const DexCurve* c = ip->curve) {
                    open(depth + 2, "Curve");
                    for (int k = 0; k < 7; ++k) attr(curveDataNames[k], c->data[k]);
                    flag("turn", c->turn);
                    out += ">\n";
                    positions(depth + 3, c->pos, c->names, curvePosNames);
                    close(depth + 2, "Curve");
                }
                if (ip->out) spiral(depth + 2, "SpiralOut", ip->out);
                close(depth + 1, "IP");
            }
            close(depth, "Horizontal");
        } else {
            auto va = static_cast<const DexVerticalAlignment*>(p);
            open(depth, "Vertical");
            if (!va->name.empty()) attr("name", va->name);
            out += ">\n";
            for (const DexLongSection* ls : va->sections) {
                open(depth + 1, "LongSection");
                attr("type", std::string(ls->type >= 1 && ls->type <= 3 ? lsNames[ls->type] : "straight"));
                for (int k = 0; k < 4; ++k) attr(lsDataNames[k], ls->data[k]);
                out += "/>\n";
            }
            close(depth, "Vertical");
        }
    }
    void object(const DexObject* o) {
        switch (o->kind) {
        case KindDesignPoint: {
            auto p = static_cast<const DexDesignPoint*>(o);
            open(1, "DesignPoint"); layerRef(o); station(p->station); out += "/>\n";
            break;
        }
        case KindPolyLine: {
            auto p = static_cast<const DexPolyLine*>(o);
            open(1, "PolyLine"); layerRef(o); flag("closed", p->closed); out += ">\n";
            vertices(2, p->vertices);
            close(1, "PolyLine");
            break;
        }
        case KindArea: {
            auto a = static_cast<const DexArea*>(o);
            open(1, "Area"); layerRef(o); flag("closed", a->closed); out += ">\n";
            areaProps(2, a->area);
            vertices(2, a->vertices);
            close(1, "Area");
            break;
        }
        case KindTextLabel: {
            auto t = static_cast<const DexTextLabel*>(o);
            open(1, "TextLabel"); layerRef(o);
            attr("text", t->text); attr("font", t->font);
            attr("height", t->height); attr("rotation", t->rotation);
            attr("horz", double(t->ip.horz)); attr("vert", double(t->ip.vert));
            const char* f[] = {"bold", "italic", "underline", "box", "opaque"};
            for (int k = 0; k < 5; ++k) flag(f[k], t->flags[k]);
            station(t->origin);
            out += "/>\n";
            break;
        }
        case KindArc: {
            auto a = static_cast<const DexArc*>(o);
            open(1, "Arc"); layerRef(o);
            for (int k = 0; k < 7; ++k) attr(curveDataNames[k], a->data[k]);
            flag("turn", a->turn);
            station(a->start);
            out += "/>\n";
            break;
        }
        }
    }
    void surface(const DexSurface* s) {
        open(1, "Surface"); layerRef(s); out += ">\n";
        lineProps(2, s->line);
        areaProps(2, s->area);
        for (const DexPosition3D& p : s->positions) {
            open(2, "Position"); attr("x", p.x); attr("y", p.y); attr("z", p.z); out += "/>\n";
        }
        for (const DexTriangle& t : s->triangles) {
            open(2, "Triangle");
            attr("a", double(t.p[0])); attr("b", double(t.p[1])); attr("c", double(t.p[2]));
            if (!t.display) flag("display", false);
            out += "/>\n";
        }
        for (const DexBreakline& b : s->breaklines) {
            open(2, "Breakline");
            attr("type", std::string(b.type >= 0 && b.type < 7 ? breaklineNames[b.type] : "hard"));
            flag("closed", b.closed);
            out += ">\n";
            vertices(3, b.vertices);
            close(2, "Breakline");
        }
        close(1, "Surface");
    }
    void document(const DexData* d) {
        out += "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<DexData version=\"1\">\n";
        if (d->hasJob) {
            open(1, "Job");
            attr("distUnits", std::string(distNames[d->job.dist >= 0 && d->job.dist < 3 ? d->job.dist : 0]));
            attr("angleUnits", std::string(angleNames[d->job.angle >= 0 && d->job.angle < 3 ? d->job.angle : 1]));
            out += "/>\n";
        }
        for (size_t k = 0; k < d->dict.layers.size(); ++k) {
            const DexLayer* l = d->dict.layers[k];
            open(1, "Layer");
            attr("name", l->name);
            if (int32_t(k) == d->dict.def) flag("default", true);
            flag("visible", l->visible);
            char c[8];
            std::snprintf(c, sizeof c, "#%02X%02X%02X", l->colour & 0xFF, (l->colour >> 8) & 0xFF, (l->colour >> 16) & 0xFF);
            attr("color", std::string(c));
            if (!l->point.hasMark && !l->line.hasWeight && !l->line.hasDash && !l->area.hasTransparency && !l->area.hasFill) {
                out += "/>\n";
                continue;
            }
            out += ">\n";
            if (l->point.hasMark) { open(2, "PointProps"); attr("mark", std::string(markNames[l->point.mark])); out += "/>\n"; }
            lineProps(2, l->line);
            areaProps(2, l->area);
            close(1, "Layer");
        }
        for (const DexObject* o : d->ds.objects) object(o);
        for (const DexSurface* s : d->ds.surfaces) surface(s);
        std::set<const IDexAlignmentPart*> used;
        for (const DexAlignment* a : d->ds.alignments) {
            open(1, "Alignment");
            if (!a->name.empty()) attr("name", a->name);
            layerRef(a);
            out += ">\n";
            for (const IDexAlignmentPart* p : a->parts)
                if (p) { part(2, p); used.insert(p); }
            close(1, "Alignment");
        }
        for (const IDexAlignmentPart* p : d->parts.parts)   // registered parts of no alignment
            if (!used.count(p)) part(1, p);
        out += "</DexData>\n";
    }
};

} // namespace

EDexResult dexRead(const char* path, DexData* d) {
    FILE* f = std::fopen(path, "rb");
    if (!f) return FileError;
    std::string text;
    char buf[65536];
    size_t n;
    while ((n = std::fread(buf, 1, sizeof buf, f)) > 0) text.append(buf, n);
    std::fclose(f);
    try {
        Node root = Parser(text).parseDocument();
        Reader{d}.document(root);
    } catch (const BadFile&) {
        return FormatError;
    }
    return Success;
}

EDexResult dexWrite(const char* path, const DexData* d) {
    Writer w;
    w.document(d);
    FILE* f = std::fopen(path, "wb");
    if (!f) return FileError;
    bool ok = std::fwrite(w.out.data(), 1, w.out.size(), f) == w.out.size();
    ok = std::fclose(f) == 0 && ok;
    return ok ? Success : FileError;
}
