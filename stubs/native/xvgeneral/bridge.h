/* Stand-in for the native halves of the bridges' C++/CLI glue, shared by the xvgeneral and xvpart
 * stand-ins (each includes it once, from its one .c file). Native objects are reference counted and
 * handed across as 16-byte shared_ptr copies {object, control}. A signal holds the links that
 * managed observers connected to it. A signal handler's native half holds a shared_ptr copy of its
 * object and a relay signal: while the handler is connected to a signal root, the object's values go
 * through the relay to the links. Errors reach the links as a 16-byte exception_ptr {message}. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct obj obj;
typedef struct handler handler;
typedef struct link link;
typedef struct signal { link *links; } signal;
typedef struct root { handler *connected; } root;
typedef struct sp { obj *p; void *ctl; } sp;
typedef struct exception_ptr { const char *what; void *unused; } exception_ptr;

struct obj { long refs; void (*dtor)(obj *); handler *connected; };
struct link { signal *sig; link *next; void *on_next; void (*on_done)(void); void (*on_error)(exception_ptr *); };
struct handler { obj *p; signal *relay; root *root; handler *next_in_obj, *next_in_root; };

enum { BY_PTR, BY_INT, BY_U64 };

static void *obj_new(size_t size, void (*dtor)(obj *))
{
    obj *o = calloc(1, size);
    o->refs = 1;
    o->dtor = dtor;
    return o;
}

static void obj_retain(obj *o)
{
    if (o)
        o->refs++;
}

static void obj_release(obj *o)
{
    if (o && --o->refs == 0) {
        if (o->dtor)
            o->dtor(o);
        free(o);
    }
}

static void sp_init(sp *out, obj *o)
{
    out->p = o;
    out->ctl = o;
}

sp *sp_copy(const sp *src)
{
    sp *copy = malloc(sizeof *copy);
    *copy = *src;
    obj_retain(copy->p);
    return copy;
}

void sp_free(sp *s)
{
    if (s) {
        obj_release(s->p);
        free(s);
    }
}

void sp_assign(sp *dst, const sp *src)
{
    obj *old = dst->p;
    obj_retain(src->p);
    *dst = *src;
    obj_release(old);
}

/* For the host: how many signal handlers are connected to the object. */
int bridge_connected(const sp *s)
{
    int n = 0;
    for (handler *h = s->p->connected; h; h = h->next_in_obj)
        n++;
    return n;
}

void *root_new16(void) { return calloc(1, 16); }
void *root_new32(void) { return calloc(1, 32); }
void root_free(void *r) { free(r); }
void bridge_delete(void *p, size_t size) { (void)size; free(p); }

link *link_new(signal *sig, void *on_next, void (*on_done)(void), void (*on_error)(exception_ptr *))
{
    link *l = calloc(1, sizeof *l), **tail = &sig->links;
    l->sig = sig;
    l->on_next = on_next;
    l->on_done = on_done;
    l->on_error = on_error;
    while (*tail)
        tail = &(*tail)->next;
    *tail = l;
    return l;
}

void link_free(link *l)
{
    if (!l)
        return;
    if (l->sig) {
        link **p = &l->sig->links;
        while (*p != l)
            p = &(*p)->next;
        *p = l->next;
    }
    free(l);
}

static void signal_detach(signal *sig)
{
    for (link *l = sig->links; l; l = l->next)
        l->sig = NULL;
    sig->links = NULL;
}

static void signal_next(signal *sig, int kind, const void *ptr, uint64_t value)
{
    for (link *l = sig->links, *next; l; l = next) {
        next = l->next;
        if (kind == BY_PTR)
            ((void (*)(const void *))l->on_next)(ptr);
        else if (kind == BY_INT)
            ((void (*)(int))l->on_next)((int)value);
        else
            ((void (*)(uint64_t))l->on_next)(value);
    }
}

static void signal_error(signal *sig, const char *what)
{
    exception_ptr e = { what, NULL };
    for (link *l = sig->links, *next; l; l = next) {
        next = l->next;
        l->on_error(&e);
    }
}

const char *exception_what(const exception_ptr *e) { return e->what; }

/* Sends a value (or an error, when what is set) to the relays of the handlers connected to o. */
static void obj_next(obj *o, int kind, const void *ptr, uint64_t value)
{
    for (handler *h = o->connected, *next; h; h = next) {
        next = h->next_in_obj;
        signal_next(h->relay, kind, ptr, value);
    }
}

static void obj_error(obj *o, const char *what)
{
    for (handler *h = o->connected, *next; h; h = next) {
        next = h->next_in_obj;
        signal_error(h->relay, what);
    }
}

handler *handler_new(const sp *s)
{
    handler *h = calloc(1, sizeof *h);
    h->p = s->p;
    obj_retain(h->p);
    h->relay = calloc(1, 64);
    return h;
}

signal *handler_signal(handler *h) { return h->relay; }

void handler_connect(root *r, handler *h)
{
    if (h->root)
        return;
    h->root = r;
    h->next_in_root = r->connected;
    r->connected = h;
    h->next_in_obj = h->p->connected;
    h->p->connected = h;
}

void handler_disconnect(root *r, handler *h)
{
    handler **p;
    (void)r;
    if (!h->root)
        return;
    for (p = &h->root->connected; *p != h; p = &(*p)->next_in_root)
        ;
    *p = h->next_in_root;
    for (p = &h->p->connected; *p != h; p = &(*p)->next_in_obj)
        ;
    *p = h->next_in_obj;
    h->root = NULL;
}

void handler_free(handler *h)
{
    if (!h)
        return;
    handler_disconnect(h->root, h);
    signal_detach(h->relay);
    free(h->relay);
    obj_release(h->p);
    free(h);
}

/* Before a root is freed: disconnects the handlers connected through it (none for wrapper roots). */
void root_cleanup(root *r)
{
    while (r->connected)
        handler_disconnect(r, r->connected);
}
