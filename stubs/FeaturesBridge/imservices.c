/* Stand-in for the native core's FeaturesBridge.DLL (the host, which is not here): the exports that
 * 010 IMServices calls to run a core command and to track its HomeBase events. */
#include "bridge.h"

/* Runs a qbw: command in the core; answers the setting StartWorksExecuteQBCommand (0, success,
 * when unset). */
FB_EXPORT int StartWorksExecuteQBCommand(const char *cmd)
{
    fb_log("StartWorksExecuteQBCommand(%s)", cmd);
    return fb_get_int("StartWorksExecuteQBCommand", 0);
}

FB_EXPORT void TrackHomebase(int trkId, const char *eventString)
{
    fb_log("TrackHomebase(%d, %s)", trkId, eventString);
}
