/* Stand-in for the native half of the image and recovery service library (009), loaded by Mono as libfrsvc.so
 * from beside the assemblies: the functions of it that the image service reaches, the destructors of the
 * double (oc), byte (od) and int (oe) vectors ({first, last, end}, malloc'ed) that the image library
 * (stubs/native/ImgWebSvc.dlx) fills. */
#include <stdlib.h>

typedef struct { void *first, *last, *end; } vector;

void oe(vector *v)
{
    free(v->first);
    v->first = v->last = v->end = NULL;
}

void oc(vector *v) { oe(v); }

void od(vector *v) { oe(v); }
