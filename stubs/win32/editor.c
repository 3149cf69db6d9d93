/*
 * Stand-in for Windows (not project logic): the foreground application, a plain text
 * editor. Its text lives in the file named by PASSER_TARGET (UTF-8, read at load and
 * rewritten whole after every change; memory only when unset). WM_CHAR messages and key
 * events arrive in order through one queue, worked off by one editor thread, so callers
 * never wait. The clipboard (X CLIPBOARD) is reached through clipboard.c.
 */
#define _GNU_SOURCE
#include "win32.h"
#include <errno.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

/* ---- the queue ---- */

typedef struct event {
    struct event *next;
    int is_key;
    uint32_t code;   /* WM_CHAR wParam, or VK */
    int up;
    unsigned mods;
} event;

static pthread_mutex_t qmu = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t qcv = PTHREAD_COND_INITIALIZER;
static pthread_cond_t donecv = PTHREAD_COND_INITIALIZER;
static event *qhead, *qtail;
static uint64_t q_added, q_done;
static int worker_started;

static void *worker_main(void *arg);

static void enqueue(event *e)
{
    pthread_mutex_lock(&qmu);
    if (!worker_started) {
        pthread_t t;
        worker_started = 1;
        if (pthread_create(&t, NULL, worker_main, NULL) == 0)
            pthread_detach(t);
    }
    if (qtail)
        qtail->next = e;
    else
        qhead = e;
    qtail = e;
    q_added++;
    pthread_cond_signal(&qcv);
    pthread_mutex_unlock(&qmu);
}

void editor_char(uint32_t code)
{
    event *e = calloc(1, sizeof *e);
    if (!e)
        return;
    e->code = code;
    enqueue(e);
}

void editor_key(uint32_t vk, int up, unsigned mods)
{
    event *e = calloc(1, sizeof *e);
    if (!e)
        return;
    e->is_key = 1;
    e->code = vk;
    e->up = up;
    e->mods = mods;
    enqueue(e);
}

/* Wait until everything queued so far has been worked off (or the timeout passed). */
void editor_settle(uint32_t timeout_ms)
{
    struct timespec dl;
    clock_gettime(CLOCK_REALTIME, &dl);
    dl.tv_sec += timeout_ms / 1000u;
    dl.tv_nsec += (long)(timeout_ms % 1000u) * 1000000L;
    if (dl.tv_nsec >= 1000000000L) {
        dl.tv_sec++;
        dl.tv_nsec -= 1000000000L;
    }
    pthread_mutex_lock(&qmu);
    uint64_t target = q_added;
    while (q_done < target)
        if (pthread_cond_timedwait(&donecv, &qmu, &dl) == ETIMEDOUT)
            break;
    pthread_mutex_unlock(&qmu);
}

/* ---- the text ---- */

static char *text;
static size_t len, cap;
static const char *path;
static struct stat known;      /* the file as last read or written by us */
static int known_valid;

static void reserve(size_t n)
{
    if (len + n + 1 <= cap)
        return;
    size_t c = cap ? cap : 256;
    while (c < len + n + 1)
        c *= 2;
    char *t = realloc(text, c);
    if (!t)
        abort();
    text = t;
    cap = c;
}

static void append(const char *s, size_t n)
{
    reserve(n);
    memcpy(text + len, s, n);
    len += n;
    text[len] = 0;
}

static void clear_text(void)
{
    len = 0;
    reserve(0);
    text[0] = 0;
}

static void backspace(void)
{
    if (!len)
        return;
    len--;
    while (len && ((unsigned char)text[len] & 0xC0) == 0x80)
        len--;
    text[len] = 0;
}

static int same_file(const struct stat *a, const struct stat *b)
{
    return a->st_ino == b->st_ino && a->st_dev == b->st_dev && a->st_size == b->st_size &&
           a->st_mtim.tv_sec == b->st_mtim.tv_sec && a->st_mtim.tv_nsec == b->st_mtim.tv_nsec;
}

static void load(void)
{
    clear_text();
    known_valid = 0;
    FILE *f = fopen(path, "rb");
    if (!f)
        return;
    char buf[4096];
    size_t n;
    while ((n = fread(buf, 1, sizeof buf, f)) > 0)
        append(buf, n);
    if (fstat(fileno(f), &known) == 0)
        known_valid = 1;
    fclose(f);
}

/* The file is the editor's text: if someone else rewrote or removed it, take that. */
static void sync_from_file(void)
{
    if (!path)
        return;
    struct stat st;
    if (stat(path, &st) != 0) {
        if (known_valid) {
            clear_text();
            known_valid = 0;
        }
        return;
    }
    if (!known_valid || !same_file(&st, &known))
        load();
}

static void save(void)
{
    if (!path)
        return;
    size_t n = strlen(path);
    char *tmp = malloc(n + 16);
    if (!tmp)
        return;
    snprintf(tmp, n + 16, "%s.tmp%d", path, (int)getpid());
    FILE *f = fopen(tmp, "wb");
    const char *dest = tmp;
    if (!f) {                       /* directory not writable: write in place */
        f = fopen(path, "wb");
        dest = path;
    }
    if (f) {
        int ok = fwrite(text, 1, len, f) == len;
        ok = fclose(f) == 0 && ok;
        if (dest == tmp && (!ok || rename(tmp, path) != 0))
            unlink(tmp);
        known_valid = stat(path, &known) == 0;
    }
    free(tmp);
}

__attribute__((constructor)) static void editor_load(void)
{
    const char *p = getenv("PASSER_TARGET");
    if (p && *p)
        path = strdup(p);
    if (path)
        load();
    else
        clear_text();
}

/* ---- typing ---- */

static int sjis_lead = -1;

static void put_utf16_unit(uint32_t c)
{
    WCHAR w[2] = { (WCHAR)c, 0 };
    char *u = utf16_to_utf8(w);
    if (u) {
        append(u, strlen(u));
        free(u);
    }
}

static int on_char(uint32_t c)
{
    if (sjis_lead >= 0) {
        char b[2] = { (char)sjis_lead, (char)(c & 0xFF) };
        sjis_lead = -1;
        size_t n = 0;
        char *u = conv_alloc("UTF-8", "CP932", b, 2, &n);
        if (!u)
            u = conv_alloc("UTF-8", "SHIFT_JIS", b, 2, &n);
        if (!u)
            return 0;
        append(u, n);
        free(u);
        return 1;
    }
    if (c == 0x0A || c == 0x0D) {
        append("\n", 1);
    } else if (c == 0x09) {
        append("\t", 1);
    } else if (c == 0x08) {
        backspace();
    } else if (c < 0x20 || c == 0x7F) {
        return 0;
    } else if (c < 0x80) {
        char ch = (char)c;
        append(&ch, 1);
    } else if (c <= 0xFF) {
        if ((c >= 0x81 && c <= 0x9F) || (c >= 0xE0 && c <= 0xFC)) {
            sjis_lead = (int)c;      /* wait for the trail byte */
            return 0;
        }
        char b = (char)c;            /* single-byte (half-width katakana) */
        size_t n = 0;
        char *u = conv_alloc("UTF-8", "CP932", &b, 1, &n);
        if (!u)
            return 0;
        append(u, n);
        free(u);
    } else if (c <= 0xFFFF && (c < 0xD800 || c > 0xDFFF)) {
        put_utf16_unit(c);           /* a wide WM_CHAR: one UTF-16 unit */
    } else {
        return 0;
    }
    return 1;
}

/* US layout: the characters of a VK without and with Shift (0: not printable). */
int vk_char(uint32_t vk, int shift, int caps)
{
    static const char digits_shifted[] = ")!@#$%^&*(";
    if (vk >= 'A' && vk <= 'Z')
        return (shift ^ caps) ? (int)vk : (int)vk + 32;
    if (vk >= '0' && vk <= '9')
        return shift ? digits_shifted[vk - '0'] : (int)vk;
    if (vk >= 0x60 && vk <= 0x69)
        return (int)('0' + vk - 0x60);
    switch (vk) {
    case 0x20: return ' ';
    case 0x6A: return '*';
    case 0x6B: return '+';
    case 0x6D: return '-';
    case 0x6E: return '.';
    case 0x6F: return '/';
    case 0xBA: return shift ? ':' : ';';
    case 0xBB: return shift ? '+' : '=';
    case 0xBC: return shift ? '<' : ',';
    case 0xBD: return shift ? '_' : '-';
    case 0xBE: return shift ? '>' : '.';
    case 0xBF: return shift ? '?' : '/';
    case 0xC0: return shift ? '~' : '`';
    case 0xDB: return shift ? '{' : '[';
    case 0xDC: return shift ? '|' : '\\';
    case 0xDD: return shift ? '}' : ']';
    case 0xDE: return shift ? '"' : '\'';
    case 0xE2: return shift ? '|' : '\\';
    }
    return 0;
}

static int on_key(const event *e)
{
    sjis_lead = -1;
    if (e->up)
        return 0;
    int ctrl = (e->mods & MOD_CTRL) != 0, alt = (e->mods & MOD_ALT) != 0;
    if (ctrl && !alt) {
        if (e->code == 'C' || e->code == 'X') {
            clipboard_own(text, len);
            if (e->code == 'X') {
                clear_text();
                return 1;
            }
        } else if (e->code == 'V') {
            size_t n = 0;
            char *s = clipboard_text(&n);
            if (s && n) {
                append(s, n);
                free(s);
                return 1;
            }
            free(s);
        }
        return 0;
    }
    if (ctrl || alt)
        return 0;
    switch (e->code) {
    case 0x0D: append("\n", 1); return 1;
    case 0x09: append("\t", 1); return 1;
    case 0x08: backspace(); return 1;
    }
    int c = vk_char(e->code, (e->mods & MOD_SHIFT) != 0, (e->mods & MOD_CAPS) != 0);
    if (!c)
        return 0;
    char ch = (char)c;
    append(&ch, 1);
    return 1;
}

static void *worker_main(void *arg)
{
    (void)arg;
    for (;;) {
        pthread_mutex_lock(&qmu);
        while (!qhead)
            pthread_cond_wait(&qcv, &qmu);
        event *e = qhead;
        qhead = e->next;
        if (!qhead)
            qtail = NULL;
        pthread_mutex_unlock(&qmu);

        sync_from_file();
        if (e->is_key ? on_key(e) : on_char(e->code))
            save();
        free(e);

        pthread_mutex_lock(&qmu);
        q_done++;
        pthread_cond_broadcast(&donecv);
        pthread_mutex_unlock(&qmu);
    }
    return NULL;
}
