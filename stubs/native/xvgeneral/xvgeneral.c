/* Stand-in for the native general services that 013_bridge wraps (libxvgeneral.so): package
 * definition (a licence check: no feature is enabled and no value is set, always), session
 * settings from the environment, terminology strings it is given, a modal-context stack, a message
 * router, and process monitors with processes that report their progress. Changes go to the
 * connected signal handlers. The general_* functions are the native host's side: the examples and
 * tests call them to create objects and change them. */
#include <math.h>
#include <stdio.h>
#include "bridge.h"

typedef struct session { obj o; char *strings[4]; uint32_t lang_id; } session;
typedef struct entry { char *source, *id, *text; struct entry *next; } entry;
typedef struct terminology { obj o; uint32_t lang_id; entry *entries; } terminology;
typedef struct modal { obj o; int *stack; int count; } modal;
typedef struct scope { obj o; modal *manager; int context; } scope;
typedef struct message { int32_t id; sp data; } message;
typedef struct progress_state {
    const char *name; int32_t state; const char *activity; double elapsed, value;
    const char *info[4]; int32_t has_remaining; double remaining;
} progress_state;
typedef struct process { obj o; char *name, *activity, *info[4]; int can_cancel, can_pause; progress_state st; signal states; } process;

enum { RUNNING = 0, PAUSED = 2, RESUMED = 3, CANCELING = 4 };
enum { CANCEL, PAUSE, RESUME };

/* package definition */
void general_package_new(sp *out) { sp_init(out, obj_new(sizeof(obj), NULL)); }
int package_is_feature_enabled(const sp *s, const char *feature) { (void)s; (void)feature; return 0; }
const char *package_get_value(const sp *s, const char *value) { (void)s; (void)value; return NULL; }
int package_get_value_as_int(const sp *s, const char *value, int32_t *out) { (void)s; (void)value; *out = 0; return 0; }
int package_get_value_as_double(const sp *s, const char *value, double *out) { (void)s; (void)value; *out = 0; return 0; }

/* session settings */
static void session_dtor(obj *o)
{
    for (int i = 0; i < 4; i++)
        free(((session *)o)->strings[i]);
}

static char *env_or(const char *name, const char *fallback)
{
    const char *v = getenv(name);
    return strdup(v && *v ? v : fallback);
}

/* Common and user data directories from the XDG variables, language from LC_ALL or LANG
 * (German 1031, else English 1033), application name and directory as the host gives them. */
void general_session_new(sp *out, const char *app_name, const char *app_dir)
{
    session *s = obj_new(sizeof(session), session_dtor);
    const char *home = getenv("HOME"), *lang = getenv("LC_ALL");
    char user[4096];
    snprintf(user, sizeof user, "%s/.config", home ? home : "");
    s->strings[0] = env_or("XDG_DATA_DIRS", "/usr/share");
    s->strings[0][strcspn(s->strings[0], ":")] = 0;
    s->strings[1] = env_or("XDG_CONFIG_HOME", user);
    s->strings[2] = strdup(app_name);
    s->strings[3] = strdup(app_dir);
    if (!lang || !*lang)
        lang = getenv("LANG");
    s->lang_id = lang && strncmp(lang, "de", 2) == 0 ? 1031 : 1033;
    sp_init(out, &s->o);
}

const char *session_string(const sp *s, int which) { return ((session *)s->p)->strings[which]; }
uint32_t session_lang_id(const sp *s) { return ((session *)s->p)->lang_id; }

/* terminology */
static void terminology_dtor(obj *o)
{
    for (entry *e = ((terminology *)o)->entries, *next; e; e = next) {
        next = e->next;
        free(e->source);
        free(e->id);
        free(e->text);
        free(e);
    }
}

void general_terminology_new(sp *out, uint32_t lang_id)
{
    terminology *t = obj_new(sizeof(terminology), terminology_dtor);
    t->lang_id = lang_id;
    sp_init(out, &t->o);
}

void general_terminology_add(const sp *s, const char *source, const char *id, const char *text)
{
    terminology *t = (terminology *)s->p;
    entry *e = malloc(sizeof *e);
    e->source = strdup(source);
    e->id = strdup(id);
    e->text = strdup(text);
    e->next = t->entries;
    t->entries = e;
}

uint32_t terminology_language_id(const sp *s) { return ((terminology *)s->p)->lang_id; }

const char *terminology_std_string(const sp *s, const char *source, const char *id)
{
    for (entry *e = ((terminology *)s->p)->entries; e; e = e->next)
        if (strcmp(e->source, source) == 0 && strcmp(e->id, id) == 0)
            return e->text;
    return NULL;
}

void terminology_dictionary(const sp *s, const char *source, void (*add)(const char *, const char *))
{
    for (entry *e = ((terminology *)s->p)->entries; e; e = e->next)
        if (strcmp(e->source, source) == 0)
            add(e->id, e->text);
}

/* modal contexts: entering pushes a context and hands out a scope; when the last copy of the scope
 * goes, its context leaves the stack. Each change signals the context on top (0, none, when empty). */
static void modal_dtor(obj *o) { free(((modal *)o)->stack); }

static void modal_signal(modal *m) { obj_next(&m->o, BY_INT, NULL, (uint64_t)(m->count ? m->stack[m->count - 1] : 0)); }

static void scope_dtor(obj *o)
{
    scope *sc = (scope *)o;
    modal *m = sc->manager;
    int i = m->count - 1;
    while (i >= 0 && m->stack[i] != sc->context)
        i--;
    if (i >= 0) {
        memmove(m->stack + i, m->stack + i + 1, sizeof(int) * (m->count - i - 1));
        m->count--;
        modal_signal(m);
    }
    obj_release(&m->o);
}

void general_modal_new(sp *out) { sp_init(out, obj_new(sizeof(modal), modal_dtor)); }

sp *modal_enter(const sp *s, int context)
{
    modal *m = (modal *)s->p;
    scope *sc = obj_new(sizeof(scope), scope_dtor);
    sp *out = malloc(sizeof *out);
    m->stack = realloc(m->stack, sizeof(int) * (m->count + 1));
    m->stack[m->count++] = context;
    sc->manager = m;
    sc->context = context;
    obj_retain(&m->o);
    sp_init(out, &sc->o);
    modal_signal(m);
    return out;
}

/* messages */
void general_router_new(sp *out) { sp_init(out, obj_new(sizeof(obj), NULL)); }
void general_message_data_new(sp *out) { sp_init(out, obj_new(sizeof(obj), NULL)); }

void general_router_post(const sp *router, int32_t id, const sp *data)
{
    message m = { id, { NULL, NULL } };
    if (data)
        m.data = *data;
    obj_next(router->p, BY_PTR, &m, 0);
}

void general_router_fail(const sp *router, const char *what) { obj_error(router->p, what); }

message *message_copy(const message *m)
{
    message *copy = malloc(sizeof *copy);
    *copy = *m;
    obj_retain(copy->data.p);
    return copy;
}

void message_free(message *m)
{
    if (m) {
        obj_release(m->data.p);
        free(m);
    }
}

sp *message_data(message *m) { return &m->data; }

/* processes and their monitor */
static void process_dtor(obj *o)
{
    process *p = (process *)o;
    int i;
    signal_detach(&p->states);
    free(p->name);
    free(p->activity);
    for (i = 0; i < 4; i++)
        free(p->info[i]);
}

void general_monitor_new(sp *out) { sp_init(out, obj_new(sizeof(obj), NULL)); }
void general_monitor_start(const sp *monitor, const sp *proc) { obj_next(monitor->p, BY_PTR, proc, 0); }

void general_process_new(sp *out, const char *name, int can_cancel, int can_pause)
{
    process *p = obj_new(sizeof(process), process_dtor);
    p->name = strdup(name);
    p->can_cancel = can_cancel;
    p->can_pause = can_pause;
    p->st.name = p->name;
    p->st.state = RUNNING;
    sp_init(out, &p->o);
}

/* remaining is NaN when the process cannot tell. */
void general_process_report(const sp *s, int32_t state, const char *activity, double elapsed, double value, double remaining)
{
    process *p = (process *)s->p;
    free(p->activity);
    p->activity = activity ? strdup(activity) : NULL;
    p->st.activity = p->activity;
    p->st.state = state;
    p->st.elapsed = elapsed;
    p->st.value = value;
    p->st.has_remaining = !isnan(remaining);
    p->st.remaining = p->st.has_remaining ? remaining : 0;
    signal_next(&p->states, BY_PTR, &p->st, 0);
}

/* Additional info 1 to 4 (index 0 to 3) of the process, carried in its next report; NULL clears it. */
void general_process_set_info(const sp *s, int index, const char *text)
{
    process *p = (process *)s->p;
    if (index < 0 || index > 3)
        return;
    free(p->info[index]);
    p->info[index] = text ? strdup(text) : NULL;
    p->st.info[index] = p->info[index];
}

signal *process_states(const sp *s) { return &((process *)s->p)->states; }

int process_can(const sp *s, int action)
{
    process *p = (process *)s->p;
    return action == CANCEL ? p->can_cancel : p->can_pause;
}

/* Cancel asks the process to stop (it reports Canceling), pause and resume switch its state; an
 * action the process does not allow changes nothing. */
void process_do(const sp *s, int action)
{
    process *p = (process *)s->p;
    if (!process_can(s, action))
        return;
    p->st.state = action == CANCEL ? CANCELING : action == PAUSE ? PAUSED : RESUMED;
    signal_next(&p->states, BY_PTR, &p->st, 0);
}
