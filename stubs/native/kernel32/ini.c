/* Stand-in for the ini-file functions of Windows' kernel32 that the parts call through P/Invoke.
 * Mono loads it as libkernel32.so from beside the assemblies. It really reads the ini file:
 * sections and keys are matched without regard to case, values are trimmed.
 * The ...Int function takes ANSI (UTF-8) strings, the ...String and ...SectionNames functions the
 * UTF-16 strings and buffers of CharSet.Unicode. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <iconv.h>

static char *trim(char *s)
{
    char *end;
    while (*s && isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = 0;
    return s;
}

/* Copies the value of key in section of file into out (at most size bytes with the terminator);
 * returns 1 when the key was found, 0 otherwise. */
int ini_lookup(const char *section, const char *key, const char *file, char *out, size_t size)
{
    char line[4096];
    int in_section = 0, found = 0;
    FILE *f = file ? fopen(file, "r") : NULL;
    if (!f)
        return 0;
    while (!found && fgets(line, sizeof line, f)) {
        char *s = trim(line), *eq;
        if (*s == ';' || *s == '#' || *s == 0)
            continue;
        if (*s == '[') {
            char *close = strchr(s, ']');
            if (close)
                *close = 0;
            in_section = strcasecmp(trim(s + 1), section) == 0;
            continue;
        }
        if (!in_section || !(eq = strchr(s, '=')))
            continue;
        *eq = 0;
        if (strcasecmp(trim(s), key) == 0) {
            snprintf(out, size, "%s", trim(eq + 1));
            found = 1;
        }
    }
    fclose(f);
    return found;
}

unsigned int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    char value[64];
    if (!ini_lookup(section, key, file, value, sizeof value))
        return (unsigned int)def;
    return (unsigned int)strtol(value, NULL, 10);
}

/* Converts between the UTF-16 of CharSet.Unicode and UTF-8; returns the bytes written to out. */
size_t wide_convert(const char *to, const char *from, const void *in, size_t in_bytes, void *out, size_t out_bytes)
{
    char *src = (char *)in, *dst = out;
    size_t left = out_bytes;
    iconv_t cd = iconv_open(to, from);
    if (cd == (iconv_t)-1)
        return 0;
    iconv(cd, &src, &in_bytes, &dst, &left);
    iconv_close(cd);
    return out_bytes - left;
}

size_t wide_len(const uint16_t *s)
{
    size_t n = 0;
    while (s && s[n])
        n++;
    return n;
}

/* A UTF-16 string as UTF-8 in out (size bytes, terminated); NULL stays NULL. */
char *wide_to_utf8(const uint16_t *s, char *out, size_t size)
{
    if (!s)
        return NULL;
    out[wide_convert("UTF-8", "UTF-16LE", s, wide_len(s) * 2, out, size - 1)] = 0;
    return out;
}

/* Copies a UTF-8 string into a UTF-16 buffer of size chars, cut to fit and terminated;
 * returns the chars copied without the terminator. */
int utf8_to_wide(const char *s, uint16_t *out, int size)
{
    int n;
    if (size <= 0)
        return 0;
    n = (int)(wide_convert("UTF-16LE", "UTF-8", s, strlen(s), out, (size_t)(size - 1) * 2) / 2);
    out[n] = 0;
    return n;
}

int GetPrivateProfileString(const uint16_t *section, const uint16_t *key, const uint16_t *def,
                            uint16_t *out, int size, const uint16_t *file)
{
    char s[1024], k[1024], f[4096], value[4096];
    if (!ini_lookup(wide_to_utf8(section, s, sizeof s), wide_to_utf8(key, k, sizeof k),
                    wide_to_utf8(file, f, sizeof f), value, sizeof value)
        && !wide_to_utf8(def, value, sizeof value))
        value[0] = 0;
    return utf8_to_wide(value, out, size);
}

/* Writes each section name followed by a null and one more null at the end; returns the chars
 * written without that last null. */
int GetPrivateProfileSectionNames(uint16_t *out, int size, const uint16_t *file)
{
    char line[4096], f[4096];
    int n = 0;
    FILE *in;
    if (size < 2)
        return 0;
    in = wide_to_utf8(file, f, sizeof f) ? fopen(f, "r") : NULL;
    while (in && fgets(line, sizeof line, in)) {
        char *s = trim(line), *close = strchr(s, ']');
        if (*s != '[' || !close)
            continue;
        *close = 0;
        if (n + (int)strlen(trim(s + 1)) + 2 > size)
            break;
        n += utf8_to_wide(trim(s + 1), out + n, size - n - 1) + 1;
    }
    if (in)
        fclose(in);
    out[n] = 0;
    if (n == 0)
        out[1] = 0;
    return n;
}
