/*
 * Stand-in for the native chart control behind 002_Chart's Module1 (CChartCtrlImpl and the
 * sliders and lines it hands to the managed handlers). It keeps what it is told, in order: mouse
 * moves, downs and ups with their positions, buttons and key flags, scrolls, axis range changes,
 * slider values and line points with whether a click set them, and the release of a slider or
 * line. The chart_* functions play the host: they create a chart, its sliders and lines, and read
 * the log back.
 */
#include <stdlib.h>
#include <string.h>

enum { MOVE = 1, DOWN, UP, SCROLL, RANGE, SLIDER_VALUE, LINE_POINTS, RELEASED };

typedef struct { int kind, button, flags, x, y, click; double a, b, c, d; } chart_event;
typedef struct { chart_event *log; int count, capacity; } chart; /* at the start of CChartCtrlImpl's 5520 bytes */
typedef struct { int refs; chart *owner; } element;            /* an IChartSlider or IChartLine */
typedef struct { element *p; void *ctl; } shared;               /* boost::shared_ptr */

static void add(chart *c, chart_event e)
{
    if (c->count == c->capacity) {
        c->capacity = c->capacity ? 2 * c->capacity : 16;
        c->log = realloc(c->log, c->capacity * sizeof(chart_event));
    }
    c->log[c->count++] = e;
}

void bfo(chart *c, int flags, int x, int y) { add(c, (chart_event){ .kind = MOVE, .flags = flags, .x = x, .y = y }); }
void bfn(chart *c, int button, short flags, int x, int y) { add(c, (chart_event){ .kind = DOWN, .button = button, .flags = flags, .x = x, .y = y }); }
void bfp(chart *c, int button, short flags, int x, int y) { add(c, (chart_event){ .kind = UP, .button = button, .flags = flags, .x = x, .y = y }); }
void beq(chart *c) { add(c, (chart_event){ .kind = SCROLL }); }
void ScaleRangeChanged(chart *c, int axis, double min, double span) { add(c, (chart_event){ .kind = RANGE, .button = axis, .a = min, .b = span }); }
void cty(void *target, const void *value) { memcpy(target, value, 64); }

void IChartSlider_SetValue(element *s, double value, unsigned char click)
{
    add(s->owner, (chart_event){ .kind = SLIDER_VALUE, .click = click, .a = value });
}

void IChartLine_SetPoints(element *l, double x1, double y1, double x2, double y2, unsigned char click)
{
    add(l->owner, (chart_event){ .kind = LINE_POINTS, .click = click, .a = x1, .b = y1, .c = x2, .d = y2 });
}

static void reset(shared *p)
{
    element *e = p->p;
    p->p = NULL;
    if (e && --e->refs == 0) {
        add(e->owner, (chart_event){ .kind = RELEASED });
        free(e);
    }
}

void boc(shared *p) { reset(p); }
void bno(shared *p) { reset(p); }
void delete(void *p, unsigned long size) { free(p); }

/* ---- the host's side ---- */
chart *chart_create(void) { return calloc(1, 5520); }

void chart_destroy(chart *c)
{
    free(c->log);
    free(c);
}

/* a new slider or line of the chart, in a shared pointer that its handler takes over */
shared *chart_create_element(chart *c)
{
    element *e = calloc(1, sizeof(element));
    e->refs = 1;
    e->owner = c;
    shared *p = calloc(1, sizeof(shared));
    p->p = e;
    return p;
}

int chart_event_count(chart *c) { return c->count; }

int chart_event_at(chart *c, int index, chart_event *out)
{
    if (index < 0 || index >= c->count) return 0;
    *out = c->log[index];
    return 1;
}
