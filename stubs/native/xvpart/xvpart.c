/* Stand-in for the native particle engine that 012_bridge wraps (libxvpart.so). It keeps wizards
 * with their steps and result managers with their particle count, and sends each change to the
 * connected signal handlers. The part_* functions are the native host's side: the examples and
 * tests call them to create objects and change them. */
#include "../xvgeneral/bridge.h"

typedef struct wizard { obj o; sp *begin, *end, *capacity; } wizard;
typedef struct results { obj o; uint32_t total; } results;
typedef struct count_info { uint32_t total; uint32_t unused; } count_info;

static void wizard_dtor(obj *o)
{
    wizard *w = (wizard *)o;
    for (sp *s = w->begin; s < w->end; s++)
        obj_release(s->p);
    free(w->begin);
}

void part_wizard_new(sp *out) { sp_init(out, obj_new(sizeof(wizard), wizard_dtor)); }
void part_step_new(sp *out) { sp_init(out, obj_new(sizeof(obj), NULL)); }
void part_results_new(sp *out) { sp_init(out, obj_new(sizeof(results), NULL)); }

/* Replaces the wizard's steps with copies of the n given ones and signals the new step vector. */
void part_wizard_set_steps(const sp *wiz, const sp *steps, int n)
{
    wizard *w = (wizard *)wiz->p;
    sp *old_begin = w->begin, *old_end = w->end;
    sp *v = malloc(sizeof(sp) * (n > 0 ? n : 1));
    for (int i = 0; i < n; i++) {
        v[i] = steps[i];
        obj_retain(v[i].p);
    }
    w->begin = v;
    w->end = w->capacity = v + n;
    for (sp *s = old_begin; s < old_end; s++)
        obj_release(s->p);
    free(old_begin);
    obj_next(&w->o, BY_PTR, &w->begin, 0);
}

void part_results_set_count(const sp *r, uint32_t total)
{
    results *res = (results *)r->p;
    res->total = total;
    obj_next(&res->o, BY_U64, NULL, total);
}

/* The particle analysis failed: its error goes to the observers of the counts. */
void part_results_fail(const sp *r, const char *what) { obj_error(r->p, what); }

count_info *count_copy(const count_info *c)
{
    count_info *copy = malloc(sizeof *copy);
    *copy = *c;
    return copy;
}

void count_free(count_info *c) { free(c); }
