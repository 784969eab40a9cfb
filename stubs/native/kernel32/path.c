/* Stand-in for the path functions of Windows' kernel32 that the parts call through P/Invoke
 * (CharSet.Unicode). Linux has no 8.3 short names and keeps names in the case they are written,
 * so both functions give back the path of an existing file as it is. */
#include <stdint.h>
#include <stddef.h>
#include <unistd.h>

char *wide_to_utf8(const uint16_t *s, char *out, size_t size);
size_t wide_len(const uint16_t *s);

/* Windows' rule: 0 when the file is missing, the size needed (with the terminator) when the
 * buffer is too small, else the chars copied (without it). */
static unsigned int same_path(const uint16_t *path, uint16_t *out, int size)
{
    char name[4096];
    size_t i, n = wide_len(path);
    if (!wide_to_utf8(path, name, sizeof name) || access(name, F_OK) != 0)
        return 0;
    if ((size_t)size <= n)
        return (unsigned int)n + 1;
    for (i = 0; i <= n; i++)
        out[i] = path[i];
    return (unsigned int)n;
}

unsigned int GetShortPathName(const uint16_t *path, uint16_t *out, int size)
{
    return same_path(path, out, size);
}

unsigned int GetLongPathName(const uint16_t *path, uint16_t *out, int size)
{
    return same_path(path, out, size);
}
