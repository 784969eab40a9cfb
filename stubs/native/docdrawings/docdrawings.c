/*
 * Stand-in for the native drawing engine (doc.drawings, img.vector) behind 010_Galsafen's
 * Module1: a document of drawing elements (lines, shapes, texts) with line colour, dash, width,
 * caps, fill colour and font face/size/colour each, an interactive selection, UI contexts and
 * states over it, signal links that are called back when the selection or its elements change,
 * and the font families installed on this machine (read from fontconfig's fc-list).
 * The drw_* functions play the host: they create documents, elements, contexts and fonts, change
 * the selection, end or fail a document's signals.
 * Objects are reference counted; a "copy" of a wrapped object shares it.
 */
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct obj { int refs; void (*fin)(struct obj *); } obj;

static void *new_obj(size_t size, void (*fin)(obj *))
{
    obj *o = calloc(1, size);
    o->refs = 1;
    o->fin = fin;
    return o;
}

static void *retain(void *p)
{
    if (p) __atomic_add_fetch(&((obj *)p)->refs, 1, __ATOMIC_SEQ_CST);
    return p;
}

static void release(void *p)
{
    obj *o = p;
    if (o && __atomic_sub_fetch(&o->refs, 1, __ATOMIC_SEQ_CST) == 0) {
        if (o->fin) o->fin(o);
        free(o);
    }
}

/* a shared handle (std::shared_ptr): the object first, then an unused control word */
typedef struct { void *obj; void *ctl; } shared;

static shared *shared_copy(shared *p)
{
    shared *s = calloc(1, sizeof(shared));
    s->obj = retain(p->obj);
    return s;
}

static void shared_release(shared *p)
{
    if (!p) return;
    release(p->obj);
    free(p);
}

static void shared_assign(shared *target, shared *source)
{
    void *old = target->obj;
    target->obj = retain(source->obj);
    release(old);
}

/* visual properties: bits in the order of VisualProperty, then the font */
enum { P_LINECOLOR = 1, P_WIDTH = 2, P_DASH = 4, P_STARTCAP = 8, P_ENDCAP = 16, P_FILL = 32, P_FONT = 64, P_LAST = 6 };
static const unsigned kind_props[] = { 31, P_LINECOLOR | P_WIDTH | P_DASH | P_FILL, P_FILL | P_FONT };

typedef struct {
    unsigned props;
    uint32_t line_color, fill_color, font_color, width, font_size;
    int dash, cap[2];
    char face[64];
} element;

#define MAX_ELEMENTS 256
typedef struct sel { obj o; int n; int ids[]; } sel;
typedef struct { obj o; int count; element el[MAX_ELEMENTS]; sel *selection; } doc;
typedef struct { obj o; doc *d; } ctx; /* a UI context, and an Api */
typedef struct { obj o; doc *d; sel *s; } state;
typedef struct { obj o; uint32_t v; } value; /* a colour (ARGB) or twips */
typedef struct { obj o; char name[128]; int type, truetype, nsizes; uint32_t sizes[16]; } fontinfo;
typedef struct { obj o; int n; fontinfo **families; } fonts;

static void doc_fin(obj *o) { release(((doc *)o)->selection); }
static void ctx_fin(obj *o) { release(((ctx *)o)->d); }
static void state_fin(obj *o) { release(((state *)o)->d); release(((state *)o)->s); }
static void fonts_fin(obj *o)
{
    fonts *f = (fonts *)o;
    for (int i = 0; i < f->n; i++) release(f->families[i]);
    free(f->families);
}

static sel *new_sel(const int *ids, int n)
{
    sel *s = new_obj(sizeof(sel) + n * sizeof(int), NULL);
    s->n = n;
    if (n) memcpy(s->ids, ids, n * sizeof(int));
    return s;
}

static value *new_value(uint32_t v)
{
    value *p = new_obj(sizeof(value), NULL);
    p->v = v;
    return p;
}

static state *new_state(doc *d)
{
    state *st = new_obj(sizeof(state), state_fin);
    st->d = retain(d);
    st->s = retain(d->selection);
    return st;
}

/* ---- signal links ---- */
typedef void (*next_fn)(void *);
typedef void (*done_fn)(void);
typedef void (*error_fn)(void *);
typedef struct link {
    obj o;
    int kind; /* 0: new UI states of a context, 1: element changes of a state's selection */
    doc *d;
    sel *watch;
    next_fn next;
    done_fn done;
    error_fn error;
    int ended;
    struct link *nx;
} link;
typedef struct { const char *what; void *pad; } exception_ptr;

static link *links;
static pthread_mutex_t links_lock = PTHREAD_MUTEX_INITIALIZER;

static void link_fin(obj *o) { release(((link *)o)->d); release(((link *)o)->watch); }

static link *add_link(int kind, doc *d, sel *watch, void *next, void *done, void *error)
{
    link *l = new_obj(sizeof(link), link_fin);
    l->kind = kind;
    l->d = retain(d);
    l->watch = retain(watch);
    l->next = (next_fn)next;
    l->done = (done_fn)done;
    l->error = (error_fn)error;
    pthread_mutex_lock(&links_lock);
    l->nx = links;
    links = l;
    pthread_mutex_unlock(&links_lock);
    return l;
}

static void remove_link(link *l)
{
    pthread_mutex_lock(&links_lock);
    for (link **p = &links; *p; p = &(*p)->nx)
        if (*p == l) { *p = l->nx; break; }
    pthread_mutex_unlock(&links_lock);
    release(l);
}

/* the live links of a document and kind (-1: all kinds), each retained; callbacks run unlocked */
static int collect(doc *d, int kind, link **out, int max)
{
    int n = 0;
    pthread_mutex_lock(&links_lock);
    for (link *l = links; l && n < max; l = l->nx)
        if (l->d == d && !l->ended && (kind < 0 || l->kind == kind)) out[n++] = retain(l);
    pthread_mutex_unlock(&links_lock);
    return n;
}

static int intersects(const sel *a, const sel *b)
{
    for (int i = 0; i < a->n; i++)
        for (int j = 0; j < b->n; j++)
            if (a->ids[i] == b->ids[j]) return 1;
    return 0;
}

static void elements_changed(doc *d, sel *changed)
{
    link *l[64];
    int n = collect(d, 1, l, 64);
    for (int i = 0; i < n; i++) {
        if (intersects(l[i]->watch, changed)) l[i]->next(l[i]->watch);
        release(l[i]);
    }
}

void *link_ui_state(shared *provider, void *next, void *done, void *error)
{
    ctx *c = provider->obj;
    link *l = add_link(0, c->d, NULL, next, done, error);
    state *st = new_state(c->d); /* a property: the current state first */
    l->next(st);
    release(st);
    return l;
}

void *link_selection(state *provider, void *next, void *done, void *error)
{
    return add_link(1, provider->d, provider->s, next, done, error);
}

void unlink_and_delete(link *l) { remove_link(l); }
void unlink_and_delete_selection(link *l) { remove_link(l); }
const char *exception_ptr_what(exception_ptr *e) { return e->what; }

/* ---- copies and releases of the wrapped objects ---- */
void *afi(void *p) { return retain(p); }
void afk(void *p) { release(p); }
void *agg(void *p) { return retain(p); }
void agh(void *p) { release(p); }
unsigned char ayv(value *a, value *b) { return a && b && a->v == b->v; }
void *ahv(void *p) { return retain(p); }
void ahx(void *p) { release(p); }
void *akh(void *p) { return retain(p); }
void akj(void *p) { release(p); }
void deleting_destructor(void *p) { release(p); }
void *akq(uint32_t v) { return new_value(v); }
void *aku(void *p) { return retain(p); }
void akv(void *p) { release(p); }
void *atz(void *p) { return retain(p); }
void aub(void *p) { release(p); }
shared *aiu(shared *p) { return shared_copy(p); }
void aiw(shared *p) { shared_release(p); }
void aij(shared *target, shared *source) { shared_assign(target, source); }
shared *amq(shared *p) { return shared_copy(p); }
void ams(shared *p) { shared_release(p); }
void alt(shared *target, shared *source) { shared_assign(target, source); }
shared *aqk(shared *context) { return shared_copy(context); }
void aqm(shared *p) { shared_release(p); }

/* per-AppDomain registries: plain blocks, their entries are kept on the managed side */
void *aix(void) { return calloc(1, 16); }
void aiz(void *a, void *b) { }
void *amx(void) { return calloc(1, 16); }
void amz(void *a, void *b) { }
void *amv(void) { return calloc(1, 32); }
void amf(void *p) { }
void delete(void *p, uint64_t size) { free(p); }

/* ---- members ---- */
void *UIState_InteractiveSelection(state *st) { return retain(st->s); }
void *UIState_CreateApi(state *st)
{
    ctx *api = new_obj(sizeof(ctx), ctx_fin);
    api->d = retain(st->d);
    return api;
}
uint64_t Selection_Size(sel *s) { return s->n; }
uint32_t Color_ARGB(value *c) { return c->v; }
uint32_t Twips_Value(value *t) { return t->v; }
const char *FontInfo_Name(fontinfo *f) { return f->name; }
int FontInfo_Type(fontinfo *f) { return f->type; }
int FontInfo_TrueType(fontinfo *f) { return f->truetype; }

void *InstalledFonts_Family(shared *p, int index)
{
    fonts *f = p->obj;
    return index >= 0 && index < f->n ? f->families[index] : NULL;
}

int InstalledFonts_FixedSizes(shared *p, const char *family, uint32_t *sizes, int max)
{
    fonts *f = p->obj;
    for (int i = 0; i < f->n; i++)
        if (family && strcmp(f->families[i]->name, family) == 0) {
            int n = f->families[i]->nsizes < max ? f->families[i]->nsizes : max;
            memcpy(sizes, f->families[i]->sizes, n * sizeof(uint32_t));
            return n;
        }
    return 0;
}

/* ---- Api: a property reads as one value when every element of the selection that has it
   agrees, else as missing (0) ---- */
static int read_u32(ctx *api, sel *s, unsigned prop, size_t offset, uint32_t *out)
{
    int found = 0;
    for (int i = 0; i < s->n; i++) {
        element *e = &api->d->el[s->ids[i]];
        if (!(e->props & prop)) continue;
        uint32_t v = *(uint32_t *)((char *)e + offset);
        if (found && v != *out) return 0;
        *out = v;
        found = 1;
    }
    return found;
}

static void *read_value(ctx *api, sel *s, unsigned prop, size_t offset)
{
    uint32_t v = 0;
    return read_u32(api, s, prop, offset, &v) ? new_value(v) : NULL;
}

static void write_u32(ctx *api, sel *s, unsigned prop, size_t offset, uint32_t v)
{
    for (int i = 0; i < s->n; i++) {
        element *e = &api->d->el[s->ids[i]];
        if (e->props & prop) *(uint32_t *)((char *)e + offset) = v;
    }
    elements_changed(api->d, s);
}

unsigned char Api_SupportsVisualProperty(ctx *api, sel *s, int property)
{
    if (property < 0 || property >= P_LAST || s->n == 0) return 0;
    for (int i = 0; i < s->n; i++)
        if (!(api->d->el[s->ids[i]].props & (1u << property))) return 0;
    return 1;
}

void *Api_GetLineColor(ctx *api, sel *s) { return read_value(api, s, P_LINECOLOR, offsetof(element, line_color)); }
void *Api_GetLineWidth(ctx *api, sel *s) { return read_value(api, s, P_WIDTH, offsetof(element, width)); }
void *Api_GetFillColor(ctx *api, sel *s) { return read_value(api, s, P_FILL, offsetof(element, fill_color)); }
void *Api_GetFontSize(ctx *api, sel *s) { return read_value(api, s, P_FONT, offsetof(element, font_size)); }
void *Api_GetFontColor(ctx *api, sel *s) { return read_value(api, s, P_FONT, offsetof(element, font_color)); }

int Api_GetLineDashStyle(ctx *api, sel *s)
{
    uint32_t v = 0;
    return read_u32(api, s, P_DASH, offsetof(element, dash), &v) ? (int)v : -1;
}

unsigned char Api_GetLineCapStyle(ctx *api, sel *s, int *start, int *end)
{
    uint32_t a = 0, b = 0;
    if (!read_u32(api, s, P_STARTCAP, offsetof(element, cap[0]), &a) ||
        !read_u32(api, s, P_ENDCAP, offsetof(element, cap[1]), &b)) return 0;
    *start = (int)a;
    *end = (int)b;
    return 1;
}

const char *Api_GetFontFace(ctx *api, sel *s)
{
    const char *face = NULL;
    for (int i = 0; i < s->n; i++) {
        element *e = &api->d->el[s->ids[i]];
        if (!(e->props & P_FONT)) continue;
        if (face && strcmp(face, e->face) != 0) return NULL;
        face = e->face;
    }
    return face;
}

void Api_SetLineDashStyle(ctx *api, sel *s, int style) { write_u32(api, s, P_DASH, offsetof(element, dash), (uint32_t)style); }
void Api_SetLineWidth(ctx *api, sel *s, value *w) { write_u32(api, s, P_WIDTH, offsetof(element, width), w->v); }
void Api_SetFontSize(ctx *api, sel *s, value *size) { write_u32(api, s, P_FONT, offsetof(element, font_size), size->v); }

void Api_SetLineCapStyle(ctx *api, sel *s, int start, int end)
{
    for (int i = 0; i < s->n; i++) {
        element *e = &api->d->el[s->ids[i]];
        if (e->props & P_STARTCAP) e->cap[0] = start;
        if (e->props & P_ENDCAP) e->cap[1] = end;
    }
    elements_changed(api->d, s);
}

void Api_SetFontFace(ctx *api, sel *s, const char *face)
{
    for (int i = 0; i < s->n; i++) {
        element *e = &api->d->el[s->ids[i]];
        if (e->props & P_FONT) snprintf(e->face, sizeof e->face, "%s", face ? face : "");
    }
    elements_changed(api->d, s);
}

/* ---- the host's side ---- */
void *drw_document_create(void)
{
    doc *d = new_obj(sizeof(doc), doc_fin);
    d->selection = new_sel(NULL, 0);
    return d;
}

void drw_release(void *p) { release(p); }

/* kind 0 line, 1 shape, 2 text; returns the element's id, or -1 when the document is full */
int drw_document_add(doc *d, int kind)
{
    if (d->count == MAX_ELEMENTS || kind < 0 || kind > 2) return -1;
    element *e = &d->el[d->count];
    memset(e, 0, sizeof *e);
    e->props = kind_props[kind];
    e->line_color = e->font_color = 0xFF000000u;
    e->fill_color = 0x00FFFFFFu;
    e->width = 20;
    e->font_size = 240;
    strcpy(e->face, "DejaVu Sans");
    return d->count++;
}

void drw_element_set_colors(doc *d, int id, uint32_t line, uint32_t fill, uint32_t font)
{
    element *e = &d->el[id];
    e->line_color = line;
    e->fill_color = fill;
    e->font_color = font;
    sel *s = new_sel(&id, 1);
    elements_changed(d, s);
    release(s);
}

/* makes ids the interactive selection; every context of the document gets a new UI state */
void drw_document_select(doc *d, const int *ids, int n)
{
    sel *old = d->selection;
    d->selection = new_sel(ids, n);
    release(old);
    link *l[64];
    int count = collect(d, 0, l, 64);
    state *st = new_state(d);
    for (int i = 0; i < count; i++) {
        l[i]->next(st);
        release(l[i]);
    }
    release(st);
}

/* ends every signal of the document: with an error when message is given, else completed */
void drw_document_end(doc *d, const char *message)
{
    link *l[64];
    int count = collect(d, -1, l, 64);
    exception_ptr e = { message, NULL };
    for (int i = 0; i < count; i++) {
        l[i]->ended = 1;
        if (message) l[i]->error(&e); else l[i]->done();
        release(l[i]);
    }
}

/* fills a host-side shared handle of a new UI context of the document */
void drw_context_create(doc *d, shared *out)
{
    ctx *c = new_obj(sizeof(ctx), ctx_fin);
    c->d = retain(d);
    out->obj = c;
    out->ctl = NULL;
}

void drw_handle_release(shared *p)
{
    release(p->obj);
    p->obj = NULL;
}

static int by_name(const void *a, const void *b)
{
    return strcmp((*(fontinfo *const *)a)->name, (*(fontinfo *const *)b)->name);
}

/* fills a host-side shared handle of the installed font families: scalable TrueType, CFF and
   Type 1 outlines are TrueType fonts of that flavour, bitmap fonts are raster fonts in their
   pixel sizes (as twips at 96 dpi), anything else a device font */
void drw_fonts_create(shared *out)
{
    fonts *f = new_obj(sizeof(fonts), fonts_fin);
    FILE *list = popen("fc-list --format '%{family[0]}|%{fontformat}|%{scalable}|%{pixelsize}\\n' 2>/dev/null", "r");
    char line[512];
    while (list && fgets(line, sizeof line, list)) {
        char *name = strtok(line, "|\n"), *format = strtok(NULL, "|\n"), *scalable = strtok(NULL, "|\n"), *px = strtok(NULL, "|\n");
        if (!name || !format || !scalable) continue;
        fontinfo *fi = NULL;
        for (int i = 0; i < f->n && !fi; i++)
            if (strcmp(f->families[i]->name, name) == 0) fi = f->families[i];
        if (!fi) {
            fi = new_obj(sizeof(fontinfo), NULL);
            snprintf(fi->name, sizeof fi->name, "%s", name);
            int outline = strcmp(scalable, "True") == 0;
            fi->truetype = !outline ? -1 : strcmp(format, "CFF") == 0 ? 0 : strcmp(format, "TrueType") == 0 ? 1 : strcmp(format, "Type 1") == 0 ? 2 : -1;
            fi->type = fi->truetype >= 0 ? 0 : !outline ? 1 : 2;
            f->families = realloc(f->families, (f->n + 1) * sizeof(fontinfo *));
            f->families[f->n++] = fi;
        }
        uint32_t twips = px ? (uint32_t)(atof(px) * 15 + 0.5) : 0;
        if (fi->type == 1 && twips && fi->nsizes < 16) {
            int i = fi->nsizes++;
            for (; i > 0 && fi->sizes[i - 1] > twips; i--) fi->sizes[i] = fi->sizes[i - 1];
            fi->sizes[i] = twips;
        }
    }
    if (list) pclose(list);
    qsort(f->families, f->n, sizeof(fontinfo *), by_name);
    out->obj = f;
    out->ctl = NULL;
}
