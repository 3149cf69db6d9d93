/*
 * Stand-in for Windows (not project logic): imm32. The IME's reverse conversion (the
 * reading of a Japanese text) is computed by libkakasi: kanji become hiragana, kana and
 * other characters are kept.
 */
#include "win32.h"
#include <libkakasi.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>

#define GCL_REVERSECONVERSION 0x2
#define IME_CAND_READ 1

typedef struct {
    DWORD dwSize, dwStyle, dwCount, dwSelection, dwPageStart, dwPageSize;
    DWORD dwOffset[1];
} CANDIDATELIST;

API HANDLE ImmGetContext(HWND h)
{
    (void)h;
    return (HANDLE)0x1C000001;
}

API BOOL ImmReleaseContext(HWND h, HANDLE himc)
{
    (void)h; (void)himc;
    return 1;
}

static pthread_mutex_t kakasi_mu = PTHREAD_MUTEX_INITIALIZER;
static int kakasi_ready;

/* The reading of src as UTF-16LE (malloc'ed, *bytes without the NUL), NULL on failure. */
static char *reading(const WCHAR *src, size_t *bytes)
{
    size_t n = 0;
    char *euc = conv_alloc("EUC-JP", "UTF-16LE", (const char *)src, wlen(src) * 2, &n);
    if (!euc)
        return NULL;
    char *out = NULL;
    pthread_mutex_lock(&kakasi_mu);
    if (!kakasi_ready) {
        static char *argv[] = { "kakasi", "-JH", "-ieuc", "-oeuc", NULL };
        kakasi_ready = kakasi_getopt_argv(4, argv) == 0 ? 1 : -1;
    }
    if (kakasi_ready == 1) {
        char *r = kakasi_do(euc);
        if (r) {
            out = conv_alloc("UTF-16LE", "EUC-JP", r, strlen(r), bytes);
            kakasi_free(r);
        }
    }
    pthread_mutex_unlock(&kakasi_mu);
    free(euc);
    return out;
}

API DWORD ImmGetConversionListW(HANDLE hkl, HANDLE himc, const WCHAR *src, CANDIDATELIST *dst,
                                DWORD buflen, UINT flag)
{
    (void)hkl; (void)himc;
    if (flag != GCL_REVERSECONVERSION || !src || !src[0])
        return 0;
    size_t bytes = 0;
    char *w = reading(src, &bytes);
    if (!w)
        return 0;
    DWORD need = (DWORD)(sizeof(CANDIDATELIST) + bytes + 2);
    DWORD ret = 0;
    if (buflen == 0) {
        ret = need;
    } else if (dst && buflen >= need) {
        memset(dst, 0, need);
        dst->dwSize = need;
        dst->dwStyle = IME_CAND_READ;
        dst->dwCount = 1;
        dst->dwSelection = 0;
        dst->dwPageStart = 0;
        dst->dwPageSize = 1;
        dst->dwOffset[0] = sizeof(CANDIDATELIST);
        memcpy((char *)dst + sizeof(CANDIDATELIST), w, bytes);   /* the NUL is from memset */
        ret = need;
    }
    free(w);
    return ret;
}
