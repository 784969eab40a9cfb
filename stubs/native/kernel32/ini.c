/* Stand-in for the ini-file functions of Windows' kernel32 that the parts call through P/Invoke.
 * Mono loads it as libkernel32.so from beside the assemblies. It really reads the ini file:
 * sections and keys are matched without regard to case, values are trimmed. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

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
