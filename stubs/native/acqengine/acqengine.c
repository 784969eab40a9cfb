/* Stand-in for the native acquisition engine that the bridge 016_Acq wraps (loaded as libacqengine.so).
 * It keeps plain in-memory objects: a position list of stage objects (ids, types, must-acquire flags,
 * circle diameters), its selection and edition lock, z-stack and macro-image properties, a stage
 * navigator with focus-map settings (active flag and density, set through futures that complete at
 * once) and map-scanning settings (position). Every object has up to three signals; links connected
 * to a signal get the current value at once (property signals excepted) and again on each change.
 * A smart pointer is an 8-byte block whose only word is the object; objects are reference counted. */
#include <stdlib.h>
#include <string.h>

enum { K_LIST = 1, K_STAGE, K_ZSTACK, K_MACRO, K_NAVIGATOR, K_FOCUSMAP, K_MAPSCAN };
enum { T_SINGLE, T_RECT, T_CIRCLE, T_POLYGON };
enum { NSIG = 3, NPROP = 8, NDENSITY = 4, NMAPTYPE = 2 };

typedef void (*next_fn)(const void *data, int count);
typedef void (*complete_fn)(void);
typedef void (*error_fn)(void *eptr);

struct obj;
typedef struct link { struct link *next; struct sig *sig; next_fn on_next; complete_fn on_complete; error_fn on_error; } link;
typedef struct sig { struct obj *owner; int index; link *links; } sig;
typedef struct { int value; int active; } fm_state;                   /* focus-map density state and parameter */
typedef struct { int value; int count; int defs[8]; } ms_state;      /* map-scanning state (40 bytes) */
typedef struct { int ready, ok; char msg[200]; } future;             /* 208 bytes */
typedef struct { char *msg; long pad; } exception_ptr;               /* 16 bytes */

typedef struct obj {
    int refs, kind;
    sig sigs[NSIG];
    int id, type, must_acquire;                  /* stage object */
    double diameter, dim[2];
    struct obj **items; int count, next_id;      /* position list */
    int *sel, nsel, edition_disabled;
    char *prop_names[NPROP]; double prop_values[NPROP];
    fm_state fm; ms_state ms;
    struct obj *focus_map, *map_scan;            /* navigator */
} obj;

typedef obj *sp;

static obj *obj_new(int kind)
{
    obj *o = calloc(1, sizeof *o);
    int i;
    o->refs = 1; o->kind = kind; o->next_id = 1;
    for (i = 0; i < NSIG; i++) { o->sigs[i].owner = o; o->sigs[i].index = i; }
    o->fm.value = 2;
    o->ms.count = NMAPTYPE;
    for (i = 0; i < NMAPTYPE; i++) o->ms.defs[i] = i;
    if (kind == K_NAVIGATOR) { o->focus_map = obj_new(K_FOCUSMAP); o->map_scan = obj_new(K_MAPSCAN); }
    return o;
}

static void obj_release(obj *o)
{
    int i;
    link *l;
    if (!o || --o->refs > 0) return;
    for (i = 0; i < NSIG; i++)
        for (l = o->sigs[i].links; l; l = l->next) { l->sig = NULL; if (l->on_complete) l->on_complete(); }
    for (i = 0; i < o->count; i++) obj_release(o->items[i]);
    for (i = 0; i < NPROP; i++) free(o->prop_names[i]);
    obj_release(o->focus_map); obj_release(o->map_scan);
    free(o->items); free(o->sel); free(o);
}

/* Sends the current value of one signal to one link, or to all links when l is NULL. */
static void emit_to(obj *o, int s, link *only, const char *prop)
{
    link *l = only ? only : o->sigs[s].links;
    for (; l; l = only ? NULL : l->next) {
        int flag = o->edition_disabled;
        if (prop) { l->on_next(prop, 0); continue; }
        switch (o->kind) {
        case K_LIST:
            if (s == 0) l->on_next(o->items, o->count);
            else if (s == 1) l->on_next(o->sel, o->nsel);
            else l->on_next(&flag, 1);
            break;
        case K_STAGE:
            if (o->type == T_CIRCLE) l->on_next(&o->diameter, 1);
            else if (o->type == T_RECT) l->on_next(o->dim, 2);
            break;
        case K_FOCUSMAP: l->on_next(&o->fm, 1); break;
        case K_MAPSCAN: l->on_next(&o->ms, 1); break;
        }
    }
}
static void emit(obj *o, int s) { emit_to(o, s, NULL, NULL); }

/* Blocks and smart pointers */
void *acq_new(size_t n) { return calloc(1, n); }
void acq_delete(void *p, size_t n) { (void)n; free(p); }
void acq_noop(void *p) { (void)p; }
void acq_noop2(void *p, void *q) { (void)p; (void)q; }
void acq_free(void *p) { free(p); }

static sp *sp_of(obj *o) { sp *b = malloc(sizeof *b); *b = o; if (o) o->refs++; return b; }
sp *acq_sp_copy(sp *src) { return sp_of(src ? *src : NULL); }
void acq_sp_release(sp *b) { if (b) { obj_release(*b); free(b); } }
void acq_sp_assign(sp *dst, sp *src)
{
    obj *o = src ? *src : NULL;
    if (o) o->refs++;
    *dst = o;
}

/* Host side: creating objects */
sp *acq_create(int kind) { sp *b = malloc(sizeof *b); *b = obj_new(kind); return b; }
sp *acq_nav_child(sp *nav, int which) { return sp_of(which ? (*nav)->map_scan : (*nav)->focus_map); }

/* Signals and links */
sig *acq_signal(sp *b, int index) { return &(*b)->sigs[index]; }
link *acq_connect(sig *s, next_fn on_next, complete_fn on_complete, error_fn on_error)
{
    link *l = calloc(1, sizeof *l);
    l->sig = s; l->on_next = on_next; l->on_complete = on_complete; l->on_error = on_error;
    l->next = s->links; s->links = l;
    if (s->owner->kind != K_ZSTACK && s->owner->kind != K_MACRO) emit_to(s->owner, s->index, l, NULL);
    return l;
}
void acq_disconnect(link *l)
{
    link **p;
    if (!l) return;
    if (l->sig)
        for (p = &l->sig->links; *p; p = &(*p)->next)
            if (*p == l) { *p = l->next; break; }
    free(l);
}

/* Stage objects and the position list */
int acq_obj_id(sp *b) { return (*b)->id; }
int acq_obj_type(sp *b) { return (*b)->type; }
static int find_item(obj *list, int id)
{
    int i;
    for (i = 0; i < list->count; i++) if (list->items[i]->id == id) return i;
    return -1;
}
int acq_list_add(sp *b, int type)
{
    obj *list = *b, *o = obj_new(K_STAGE);
    o->type = type; o->id = list->next_id++; o->must_acquire = 1;
    list->items = realloc(list->items, (list->count + 1) * sizeof *list->items);
    list->items[list->count++] = o;
    emit(list, 0);
    return o->id;
}
/* Returns 0 on success, 1 when the id is unknown, 2 while edition is disabled. The object is replaced
 * by a new one of the new type that keeps the id and the must-acquire flag. */
int acq_list_convert(sp *b, int id, int type)
{
    obj *list = *b, *o;
    int i = find_item(list, id);
    if (list->edition_disabled) return 2;
    if (i < 0) return 1;
    o = obj_new(K_STAGE);
    o->type = type; o->id = id; o->must_acquire = list->items[i]->must_acquire;
    obj_release(list->items[i]);
    list->items[i] = o;
    emit(list, 0);
    return 0;
}
void acq_list_set_must_acquire(sp *b, const int *ids, int n, int flag)
{
    int k, i;
    for (k = 0; k < n; k++) if ((i = find_item(*b, ids[k])) >= 0) (*b)->items[i]->must_acquire = flag;
    emit(*b, 0);
}
int acq_list_must_acquire(sp *b, int id) { int i = find_item(*b, id); return i < 0 ? -1 : (*b)->items[i]->must_acquire; }
void acq_list_select(sp *b, const int *ids, int n)
{
    obj *list = *b;
    list->sel = realloc(list->sel, (n ? n : 1) * sizeof *list->sel);
    memcpy(list->sel, ids, n * sizeof *ids);
    list->nsel = n;
    emit(list, 1);
}
void acq_list_set_edition_disabled(sp *b, int flag) { if ((*b)->edition_disabled != flag) { (*b)->edition_disabled = flag; emit(*b, 2); } }
int acq_list_set_diameter(sp *b, int id, double d)
{
    int i = find_item(*b, id);
    if (i < 0 || (*b)->items[i]->type != T_CIRCLE) return 1;
    (*b)->items[i]->diameter = d;
    emit((*b)->items[i], 0);
    return 0;
}

/* Z-stack and macro-image properties: a change of value raises the property-changed signal. */
void acq_set_property(sp *b, const char *name, double value)
{
    obj *o = *b;
    int i, free_slot = -1;
    for (i = 0; i < NPROP; i++) {
        if (o->prop_names[i] && !strcmp(o->prop_names[i], name)) break;
        if (!o->prop_names[i] && free_slot < 0) free_slot = i;
    }
    if (i == NPROP) {
        if (free_slot < 0) return;
        i = free_slot; o->prop_names[i] = strdup(name);
    } else if (o->prop_values[i] == value) return;
    o->prop_values[i] = value;
    emit_to(o, 0, NULL, name);
}

/* Futures and exceptions */
static void future_set(future *f, int ok, const char *msg)
{
    memset(f, 0, sizeof *f);
    f->ready = 1; f->ok = ok;
    if (msg) strncpy(f->msg, msg, sizeof f->msg - 1);
}
void acq_future_copy(future *dst, const future *src) { *dst = *src; }
void *acq_future_then(future *f, complete_fn on_ready) { if (f->ready) on_ready(); return NULL; }
int acq_future_failed(const future *f) { return !f->ok; }
void acq_future_error(const future *f, exception_ptr *out) { out->msg = strdup(f->msg); out->pad = 0; }
void acq_exception_copy(exception_ptr *dst, const exception_ptr *src) { dst->msg = src->msg ? strdup(src->msg) : NULL; dst->pad = 0; }
void acq_exception_destroy(exception_ptr *e) { free(e->msg); e->msg = NULL; }
const char *acq_exception_message(const exception_ptr *e) { return e->msg; }

/* Focus-map settings */
void acq_fm_activate(sp *b, int active, future *out)
{
    obj *o = *b;
    if (o->fm.active != !!active) { o->fm.active = !!active; emit(o, 0); }
    future_set(out, 1, NULL);
}
void acq_fm_set_density(sp *b, int density, future *out)
{
    obj *o = *b;
    if (density < 0 || density >= NDENSITY) { future_set(out, 0, "The focus-map density is not one of the defined densities."); return; }
    if (o->fm.value != density) { o->fm.value = density; emit(o, 0); }
    future_set(out, 1, NULL);
}
fm_state *acq_fm_clone(const fm_state *s) { fm_state *c = malloc(sizeof *c); *c = *s; return c; }
int acq_fm_value(const fm_state *s) { return s->value; }
int acq_fm_active(const fm_state *s) { return s->active; }

/* Map-scanning settings */
int acq_ms_set_position(sp *b, int type)
{
    obj *o = *b;
    if (type < 0 || type >= o->ms.count) return 1;
    if (o->ms.value != type) { o->ms.value = type; emit(o, 0); }
    return 0;
}
ms_state *acq_ms_clone(const ms_state *s) { ms_state *c = malloc(sizeof *c); *c = *s; return c; }
void acq_ms_copy(ms_state *dst, const ms_state *src) { *dst = *src; }
int acq_ms_value(const ms_state *s) { return s->value; }
int acq_ms_count(const ms_state *s) { return s->count; }
int acq_ms_def(const ms_state *s, int i) { return s->defs[i]; }
