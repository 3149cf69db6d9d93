/*
 * Stand-in for Windows (not project logic): small helpers (iconv conversions, UTF-16
 * strings, thread ids, time) shared by the native Windows stand-in.
 */
#define _GNU_SOURCE
#include "win32.h"
#include <errno.h>
#include <iconv.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/syscall.h>

/* Convert with iconv; result is malloc'ed and followed by 4 zero bytes. NULL on failure
 * (including characters the target encoding cannot hold). */
char *conv_alloc(const char *to, const char *from, const char *in, size_t inlen, size_t *outlen)
{
    iconv_t cd = iconv_open(to, from);
    if (cd == (iconv_t)-1)
        return NULL;
    size_t cap = inlen * 4 + 16;
    char *out = malloc(cap + 4);
    if (!out) {
        iconv_close(cd);
        return NULL;
    }
    char *ip = (char *)in, *op = out;
    size_t il = inlen, ol = cap;
    size_t r = iconv(cd, &ip, &il, &op, &ol);
    if (r != (size_t)-1)
        r = iconv(cd, NULL, NULL, &op, &ol);
    iconv_close(cd);
    if (r == (size_t)-1) {
        free(out);
        return NULL;
    }
    memset(op, 0, 4);
    if (outlen)
        *outlen = (size_t)(op - out);
    return out;
}

size_t wlen(const WCHAR *s)
{
    size_t n = 0;
    while (s[n])
        n++;
    return n;
}

char *utf16_to_utf8(const WCHAR *s)
{
    if (!s)
        return NULL;
    return conv_alloc("UTF-8", "UTF-16LE", (const char *)s, wlen(s) * 2, NULL);
}

/* Copy UTF-8 text into a WCHAR buffer of cap units, truncating, always NUL-terminated.
 * Returns the number of units copied (without the NUL). */
size_t copy_utf8_to_wbuf(WCHAR *dst, size_t cap, const char *utf8)
{
    if (!dst || cap == 0)
        return 0;
    size_t bytes = 0;
    char *w = conv_alloc("UTF-16LE", "UTF-8", utf8, strlen(utf8), &bytes);
    size_t n = w ? bytes / 2 : 0;
    if (n > cap - 1)
        n = cap - 1;
    if (w)
        memcpy(dst, w, n * 2);
    dst[n] = 0;
    free(w);
    return n;
}

uint32_t current_tid(void)
{
    return (uint32_t)syscall(SYS_gettid);
}

uint32_t now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (uint32_t)((uint64_t)ts.tv_sec * 1000u + (uint64_t)ts.tv_nsec / 1000000u);
}

void sleep_ms(uint32_t ms)
{
    struct timespec ts = { (time_t)(ms / 1000u), (long)(ms % 1000u) * 1000000L };
    while (nanosleep(&ts, &ts) == -1 && errno == EINTR)
        ;
}
