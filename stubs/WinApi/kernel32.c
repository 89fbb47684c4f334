/* Stand-in for kernel32.dll on Linux: the INI-file calls RunRevit makes (CharSet.Unicode, so
   UTF-16 strings; the file itself is kept as UTF-8 text) and SetLastError of SyraVioClientForSteel. */
#include <errno.h>
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef uint16_t WCHAR;

static char *conv(const char *to, const char *from, const char *in, size_t len, size_t *outlen)
{
    size_t cap = len * 2 + 4, left = cap;
    char *out = calloc(cap, 1), *dst = out, *src = (char *)in;
    iconv_t cd = iconv_open(to, from);
    iconv(cd, &src, &len, &dst, &left);
    iconv_close(cd);
    if (outlen)
        *outlen = cap - left;
    return out;
}

static char *u8(const WCHAR *s)
{
    size_t n = 0;
    while (s[n])
        n++;
    return conv("UTF-8", "UTF-16LE", (const char *)s, n * 2, NULL);
}

static char *readall(const char *path)
{
    FILE *f = fopen(path, "rb");
    long n;
    char *buf;
    if (!f)
        return calloc(1, 1);
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    rewind(f);
    buf = calloc(n + 1, 1);
    n = fread(buf, 1, n, f);
    fclose(f);
    return buf;
}

/* Trimmed copy of [b, e). */
static char *trim(const char *b, const char *e)
{
    while (b < e && (*b == ' ' || *b == '\t'))
        b++;
    while (e > b && strchr(" \t\r\n", e[-1]))
        e--;
    return strndup(b, e - b);
}

/* Finds key in [app]: line and end frame its line; otherwise line is NULL and end is where the
   section ends (NULL when there is no such section). */
static void locate(char *text, const char *app, const char *key, char **line, char **end)
{
    int in = 0;
    char *p = text;
    *line = *end = NULL;
    while (*p) {
        char *e = strchr(p, '\n'), *next = e ? e + 1 : p + strlen(p);
        char *t = trim(p, next), *eq = strchr(t, '=');
        if (t[0] == '[') {
            char *close = strchr(t, ']');
            char *name = trim(t + 1, close ? close : t + strlen(t));
            if (in) {
                free(name);
                free(t);
                return;
            }
            in = strcasecmp(name, app) == 0;
            free(name);
        } else if (in && eq) {
            char *k = trim(t, eq);
            int hit = strcasecmp(k, key) == 0;
            free(k);
            if (hit) {
                *line = p;
                *end = next;
                free(t);
                return;
            }
        }
        if (in)
            *end = next;
        free(t);
        p = next;
    }
}

unsigned int GetPrivateProfileStringW(const WCHAR *app, const WCHAR *key, const WCHAR *def,
                                      WCHAR *buf, unsigned int size, const WCHAR *file)
{
    char *a = u8(app), *k = u8(key), *f = u8(file), *text = readall(f), *line, *end, *val;
    WCHAR *w;
    size_t n;
    locate(text, a, k, &line, &end);
    if (line)
        val = trim(strchr(line, '=') + 1, end);
    else
        val = def ? u8(def) : strdup("");
    w = (WCHAR *)conv("UTF-16LE", "UTF-8", val, strlen(val), &n);
    n /= 2;
    if (size == 0)
        n = 0;
    else if (n > size - 1)
        n = size - 1;
    memcpy(buf, w, n * 2);
    if (size)
        buf[n] = 0;
    free(a), free(k), free(f), free(text), free(val), free(w);
    return n;
}

int WritePrivateProfileStringW(const WCHAR *app, const WCHAR *key, const WCHAR *str, const WCHAR *file)
{
    char *a = u8(app), *k = u8(key), *s = u8(str), *f = u8(file), *text = readall(f), *line, *end;
    char *cut, *rest;
    FILE *out;
    locate(text, a, k, &line, &end);
    /* Replace the key's line, or add it at the end of its section, or add the section. */
    cut = line ? line : end ? end : text + strlen(text);
    rest = line ? end : cut;
    out = fopen(f, "wb");
    if (out) {
        fwrite(text, 1, cut - text, out);
        if (cut > text && cut[-1] != '\n')
            fputs("\n", out);
        if (!line && !end)
            fprintf(out, "[%s]\n", a);
        fprintf(out, "%s=%s\n", k, s);
        fputs(rest, out);
        fclose(out);
    }
    free(a), free(k), free(s), free(f), free(text);
    return out != NULL;
}

void SetLastError(unsigned int code)
{
    errno = code;
}
