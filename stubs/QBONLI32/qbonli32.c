/* Stand-in for the native core's online banking library QBONLI32.DLL (the host, which is not here).
 * It keeps the renaming rules that 004 OLB_AliasesMgmt sends as TxnMappingRules XML, one
 * <TxnMappingRule> a line, in the file that QBONLI32_RULES names (QBONLI32Rules.xml in the working
 * folder when unset), and the ask-before-creating-rules preference as "AskBeforeCreatingRules=n"
 * in the file that QBONLI32_PREFS names (QBONLI32.ini when unset). Every export logs one line
 * "Name(arguments)" to the file that QBONLI32_LOG names (standard error when unset). */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

/* The data block of QBOLBWorkflow_ExecuteCmd, laid out as 004's stXML. */
typedef struct {
    char *m_strData;
    unsigned int m_nSize;
} stXML;

/* Called with the rules XML by QBOLB_RunAliasMgmtUI: the host's loader of the rules window. */
typedef void (*rules_handler)(const char *rulesXml);
static rules_handler loader;

static const char *setting(const char *name, const char *def)
{
    const char *value = getenv(name);
    return value && *value ? value : def;
}

static void log_line(const char *fmt, ...)
{
    const char *path = getenv("QBONLI32_LOG");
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

static char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *text = malloc(size + 1);
    text[fread(text, 1, size, f)] = '\0';
    fclose(f);
    return text;
}

/* The error text goes back in the data block, malloc'd: Mono frees it. */
static int fail(stXML *data, const char *fmt, const char *arg)
{
    char message[512];
    snprintf(message, sizeof message, fmt, arg);
    log_line("  error: %s", message);
    data->m_strData = strdup(message);
    data->m_nSize = strlen(message);
    return 1;
}

/* The next <TxnMappingRule> element at or after s (the root <TxnMappingRules> is skipped). */
static const char *next_rule(const char *s)
{
    while ((s = strstr(s, "<TxnMappingRule")) != NULL) {
        if (s[15] == ' ' || s[15] == '>' || s[15] == '/')
            return s;
        s += 15;
    }
    return NULL;
}

/* Just past the end of the rule element that starts at rule, or NULL. */
static const char *rule_end(const char *rule)
{
    const char *gt = strchr(rule, '>');
    if (!gt)
        return NULL;
    if (gt[-1] == '/')
        return gt + 1;
    const char *end = strstr(gt, "</TxnMappingRule>");
    return end ? end + 17 : NULL;
}

/* The rule's Id attribute ("" when it has none). */
static void rule_id(const char *rule, char *out, size_t size)
{
    const char *gt = strchr(rule, '>');
    const char *id = strstr(rule, " Id=\"");
    out[0] = '\0';
    if (id && gt && id < gt) {
        id += 5;
        const char *quote = strchr(id, '"');
        if (quote)
            snprintf(out, size, "%.*s", (int)(quote - id), id);
    }
}

/* Adds, replaces (edit) or removes (delete) the payload's rule in the rules file. */
static int change_rules(const char *cmd, stXML *data, const char *payload)
{
    int add = strncmp(cmd, "AddQBAliases", 12) == 0, edit = strcmp(cmd, "EditQBAlias") == 0;
    const char *rule = next_rule(payload), *end = rule ? rule_end(rule) : NULL;
    if (!end)
        return fail(data, "%s: the data holds no TxnMappingRule", cmd);
    const char *path = setting("QBONLI32_RULES", "QBONLI32Rules.xml");
    char *rules = read_file(path);
    if (!rules)
        rules = strdup("<TxnMappingRules>\n</TxnMappingRules>\n");

    char id[64], other[64];
    const char *at = NULL, *after = NULL, *old;
    int last = 0;
    rule_id(rule, id, sizeof id);
    for (old = next_rule(rules); old && rule_end(old); old = next_rule(rule_end(old))) {
        rule_id(old, other, sizeof other);
        if (atoi(other) > last)
            last = atoi(other);
        if (!add && !at && *id && strcmp(id, other) == 0) {
            at = old;
            after = rule_end(old);
        }
    }
    if (add) {
        at = after = strstr(rules, "</TxnMappingRules>");
        if (!at) {
            free(rules);
            return fail(data, "%s has no </TxnMappingRules>", path);
        }
    } else if (!at) {
        free(rules);
        return fail(data, "There is no rule with the Id \"%s\"", id);
    } else if (!edit && *after == '\n') {
        after++;
    }

    /* A new rule's Id is the next number, in place of the tag that 004 writes. */
    char newId[16];
    const char *tag = add ? strstr(rule, "ABM_ALIAS_ID_REPLACE_TAG") : NULL;
    if (tag >= end)
        tag = NULL;
    snprintf(newId, sizeof newId, "%d", last + 1);
    FILE *f = fopen(path, "wb");
    if (!f) {
        free(rules);
        return fail(data, "Cannot write %s", path);
    }
    fwrite(rules, 1, at - rules, f);
    if (tag) {
        fwrite(rule, 1, tag - rule, f);
        fputs(newId, f);
        fwrite(tag + 24, 1, end - tag - 24, f);
    } else if (add || edit) {
        fwrite(rule, 1, end - rule, f);
    }
    if (add)
        fputc('\n', f);
    fputs(after, f);
    fclose(f);
    free(rules);
    return 0;
}

/* Commands: AddQBAliases, AddQBAliasesAndApplyDelta (this stand-in keeps no downloaded
 * transactions to apply the rule to), EditQBAlias, DeleteQBAlias (both find the rule by Id) and
 * CloseAliasMgmtUI. Answers 0, or 1 with the error text in data. */
EXPORT int QBOLBWorkflow_ExecuteCmd(const char *cmd, stXML *data)
{
    const char *payload = data->m_strData ? data->m_strData : "";
    log_line("QBOLBWorkflow_ExecuteCmd(%s, %s)", cmd, payload);
    if (strcmp(cmd, "CloseAliasMgmtUI") == 0)
        return 0;
    if (strcmp(cmd, "AddQBAliases") == 0 || strcmp(cmd, "AddQBAliasesAndApplyDelta") == 0
        || strcmp(cmd, "EditQBAlias") == 0 || strcmp(cmd, "DeleteQBAlias") == 0)
        return change_rules(cmd, data, payload);
    return fail(data, "Unknown command %s", cmd);
}

/* Hands the rules in the file to the loader that the host set, as the core reloads the rules
 * window after a change. */
EXPORT int QBOLB_RunAliasMgmtUI(void)
{
    log_line("QBOLB_RunAliasMgmtUI()");
    char *rules = read_file(setting("QBONLI32_RULES", "QBONLI32Rules.xml"));
    if (!rules)
        return 1;
    if (loader)
        loader(rules);
    free(rules);
    return 0;
}

EXPORT int QBOLBWorkflow_SetAskBeforeCreatingPref(int newVal)
{
    log_line("QBOLBWorkflow_SetAskBeforeCreatingPref(%d)", newVal);
    FILE *f = fopen(setting("QBONLI32_PREFS", "QBONLI32.ini"), "w");
    if (!f)
        return 1;
    fprintf(f, "AskBeforeCreatingRules=%d\n", newVal);
    fclose(f);
    return 0;
}

/* Not the core's: the host (HBUtility's main window) sets the loader of its rules window here. */
EXPORT void QBOLB_SetAliasMgmtUILoader(rules_handler handler)
{
    log_line("QBOLB_SetAliasMgmtUILoader()");
    loader = handler;
}
