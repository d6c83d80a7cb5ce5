/* Stand-in for the native core's FeaturesBridge.DLL (the host, which is not here): shared helpers.
 * Every export logs one line "Name(arg, ...)" to the file that FEATURESBRIDGE_LOG names (standard
 * error when unset) and answers queries from the "Key=Value" settings file that
 * FEATURESBRIDGE_SETTINGS names (FeaturesBridge.ini in the working folder when unset). */
#ifndef FEATURESBRIDGE_STANDIN_H
#define FEATURESBRIDGE_STANDIN_H
#include <stddef.h>

#define FB_EXPORT __attribute__((visibility("default")))

/* Appends one formatted line to the log. */
void fb_log(const char *fmt, ...);
/* Copies the setting's value into out; returns 1 when the key is set, else copies def and returns 0. */
int fb_get(const char *key, const char *def, char *out, size_t size);
/* The setting as an integer (def when unset). */
int fb_get_int(const char *key, int def);
/* Whether the setting is "true", ignoring case (def when unset). */
int fb_get_bool(const char *key, const char *def);
/* The same, logged as "export() = true|false" for the export that answers it. */
int fb_flag(const char *export_name, const char *key, const char *def);
/* A malloc'd copy of the setting (def when unset): Mono frees the strings that an export returns. */
char *fb_get_dup(const char *key, const char *def);
#endif
