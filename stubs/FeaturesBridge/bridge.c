/* Stand-in for the native core's FeaturesBridge.DLL (the host, which is not here): the log, the
 * settings file and the exports that ManagedCommon's ProxyToQb and the HomeBase plug-ins call. */
#include "bridge.h"
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

void fb_log(const char *fmt, ...)
{
    const char *path = getenv("FEATURESBRIDGE_LOG");
    FILE *f = path && *path ? fopen(path, "a") : stderr;
    if (!f)
        return;
    va_list ap;
    va_start(ap, fmt);
    vfprintf(f, fmt, ap);
    va_end(ap);
    fputc('\n', f);
    if (f != stderr)
        fclose(f);
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s))
        s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = '\0';
    return s;
}

int fb_get(const char *key, const char *def, char *out, size_t size)
{
    const char *path = getenv("FEATURESBRIDGE_SETTINGS");
    FILE *f = fopen(path && *path ? path : "FeaturesBridge.ini", "r");
    int found = 0;
    char line[4096];
    while (f && !found && fgets(line, sizeof line, f)) {
        char *eq = strchr(line, '=');
        if (line[0] == '#' || !eq)
            continue;
        *eq = '\0';
        if (strcasecmp(trim(line), key) == 0) {
            snprintf(out, size, "%s", trim(eq + 1));
            found = 1;
        }
    }
    if (f)
        fclose(f);
    if (!found)
        snprintf(out, size, "%s", def ? def : "");
    return found;
}

int fb_get_int(const char *key, int def)
{
    char value[64];
    return fb_get(key, NULL, value, sizeof value) ? atoi(value) : def;
}

int fb_get_bool(const char *key, const char *def)
{
    char value[64];
    fb_get(key, def, value, sizeof value);
    return strcasecmp(value, "true") == 0;
}

int fb_flag(const char *export_name, const char *key, const char *def)
{
    int result = fb_get_bool(key, def);
    fb_log("%s() = %s", export_name, result ? "true" : "false");
    return result;
}

char *fb_get_dup(const char *key, const char *def)
{
    char value[4096];
    fb_get(key, def, value, sizeof value);
    return strdup(value);
}

FB_EXPORT void ExecQBCommand(const char *cmd)
{
    fb_log("ExecQBCommand(%s)", cmd);
}

FB_EXPORT void ProcessQBCommand(const char *cmd, int isPayroll)
{
    fb_log("ProcessQBCommand(%s, %s)", cmd, isPayroll ? "true" : "false");
}

/* "Name == value" or "Name != value": the value of Name against the value, ignoring case; a bare
 * "Name" is true when its value is "true". The stand-in holds no licence and no paid service, so
 * only eligibility (a Name ending in ".IsEligible") comes from the settings (false when unset);
 * every licence feature and subscription (Application.IsMLI, PaymentServices.UserHasPaaf, ...)
 * is false. */
FB_EXPORT int EvaluateAceExpression(const char *expression)
{
    char expr[1024], value[1024];
    snprintf(expr, sizeof expr, "%s", expression ? expression : "");
    char *op = strstr(expr, "==");
    int negate = 0;
    if (!op && (op = strstr(expr, "!=")))
        negate = 1;
    const char *wanted = "true";
    if (op) {
        *op = '\0';
        wanted = trim(op + 2);
    }
    const char *name = trim(expr);
    size_t length = strlen(name), suffix = strlen(".IsEligible");
    if (length > suffix && strcasecmp(name + length - suffix, ".IsEligible") == 0)
        fb_get(name, "false", value, sizeof value);
    else
        snprintf(value, sizeof value, "false");
    int result = (strcasecmp(value, wanted) == 0) != negate;
    fb_log("EvaluateAceExpression(%s) = %s", expression, result ? "true" : "false");
    return result;
}

FB_EXPORT void TrackHomeBaseGenSvcsUsage(const char *eventData)
{
    fb_log("TrackHomeBaseGenSvcsUsage(%s)", eventData);
}
