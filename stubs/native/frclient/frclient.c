/* Stand-in for the native half of the fr client glue (008), loaded by Mono as libfrclient.so from beside the
 * assemblies: the functions of it that the creation of a CRemoteObjects reaches, its operator new and delete
 * (malloc and free) and the construction of its unique_ptr from the new CRemoteObjectsImpl. */
#include <stdlib.h>

void *new(unsigned long long size)
{
    return malloc(size ? size : 1);
}

void delete(void *p, unsigned long long size)
{
    (void)size;
    free(p);
}

void **aiq(void **e, void *p)
{
    *e = p;
    return e;
}
