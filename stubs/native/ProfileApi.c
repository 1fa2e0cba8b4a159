/* Stand-in for the two Windows profile calls of kernel32.dll that IniFile uses,
 * GetPrivateProfileInt and GetPrivateProfileString: they read the named INI file.
 * Section and key names are matched without regard to case; spaces around names and
 * values are ignored. Only what IniFile calls: no enumeration of sections or keys.
 * Built into libProfileApi.so by stubs/Outside/Outside.csproj; src/WELSATRACore.dll.config
 * maps the two calls to it under Mono. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s)) s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1])) *--end = '\0';
    return s;
}

/* Copies the value of key in [section] of file into value; returns 1 when it is there. */
static int find_value(const char *section, const char *key, const char *file, char *value, size_t size)
{
    char line[4096];
    int in_section = 0, found = 0;
    FILE *f = fopen(file, "r");
    if (f == NULL) return 0;
    while (!found && fgets(line, sizeof line, f) != NULL) {
        char *s = trim(line), *eq;
        if (*s == '[') {
            char *close = strchr(s, ']');
            if (close != NULL) {
                *close = '\0';
                in_section = strcasecmp(trim(s + 1), section) == 0;
            }
        } else if (in_section && (eq = strchr(s, '=')) != NULL) {
            *eq = '\0';
            if (strcasecmp(trim(s), key) == 0) {
                snprintf(value, size, "%s", trim(eq + 1));
                found = 1;
            }
        }
    }
    fclose(f);
    return found;
}

int GetPrivateProfileInt(const char *app, const char *key, int def, const char *file)
{
    char value[4096];
    if (!find_value(app, key, file, value, sizeof value)) return def;
    return (int)strtol(value, NULL, 10);
}

int GetPrivateProfileString(const char *app, const char *key, const char *def, char *ret, int size, const char *file)
{
    char value[4096];
    if (size <= 0) return 0;
    if (!find_value(app, key, file, value, sizeof value))
        snprintf(value, sizeof value, "%s", def != NULL ? def : "");
    snprintf(ret, (size_t)size, "%s", value);
    return (int)strlen(ret);
}
