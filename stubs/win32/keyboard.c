/*
 * Stand-in for Windows (not project logic): the keyboard of user32. Low-level keyboard
 * hooks (WH_KEYBOARD_LL), SendInput, MapVirtualKey, and a keyboard thread that reads
 * physical key events as text lines ("down NAME", "up NAME", "press NAME") from the file
 * or FIFO named by PASSER_KEYBOARD. A key the hooks do not swallow goes to the foreground
 * window: the stand-in editor's queue, or nowhere when one of the program's own X windows
 * is foreground (those are typed into with the real X keyboard).
 */
#define _GNU_SOURCE
#include "win32.h"
#include <ctype.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

#define WH_KEYBOARD_LL 13
#define LLKHF_EXTENDED 0x01
#define LLKHF_INJECTED 0x10
#define LLKHF_ALTDOWN  0x20
#define LLKHF_UP       0x80
#define KEYEVENTF_EXTENDEDKEY 0x1
#define KEYEVENTF_KEYUP       0x2
#define INPUT_KEYBOARD 1

typedef struct {
    DWORD vkCode, scanCode, flags, time;
    ULONG_PTR dwExtraInfo;
} KBDLLHOOKSTRUCT;

typedef struct {
    WORD wVk, wScan;
    DWORD dwFlags, time;
    ULONG_PTR dwExtraInfo;
} KEYBDINPUT;

typedef struct {
    DWORD type;
    union {
        KEYBDINPUT ki;
        unsigned char other[32];     /* MOUSEINPUT, the largest member */
    } u;
} INPUT;

typedef char input_is_40_bytes[sizeof(INPUT) == 40 ? 1 : -1];
typedef char kbdll_is_24_bytes[sizeof(KBDLLHOOKSTRUCT) == 24 ? 1 : -1];

typedef LRESULT (*HOOKPROC)(int32_t, WPARAM, LPARAM);

/* ---- scan codes (US, set 1) and extended keys ---- */

static const uint8_t scan_of[256] = {
    [0x08] = 0x0E, [0x09] = 0x0F, [0x0D] = 0x1C, [0x10] = 0x2A, [0x11] = 0x1D, [0x12] = 0x38,
    [0x13] = 0x45, [0x14] = 0x3A, [0x15] = 0x70, [0x19] = 0x29, [0x1B] = 0x01, [0x1C] = 0x79,
    [0x1D] = 0x7B, [0x20] = 0x39, [0x21] = 0x49, [0x22] = 0x51, [0x23] = 0x4F, [0x24] = 0x47,
    [0x25] = 0x4B, [0x26] = 0x48, [0x27] = 0x4D, [0x28] = 0x50, [0x2C] = 0x54, [0x2D] = 0x52,
    [0x2E] = 0x53,
    ['0'] = 0x0B, ['1'] = 0x02, ['2'] = 0x03, ['3'] = 0x04, ['4'] = 0x05, ['5'] = 0x06,
    ['6'] = 0x07, ['7'] = 0x08, ['8'] = 0x09, ['9'] = 0x0A,
    ['A'] = 0x1E, ['B'] = 0x30, ['C'] = 0x2E, ['D'] = 0x20, ['E'] = 0x12, ['F'] = 0x21,
    ['G'] = 0x22, ['H'] = 0x23, ['I'] = 0x17, ['J'] = 0x24, ['K'] = 0x25, ['L'] = 0x26,
    ['M'] = 0x32, ['N'] = 0x31, ['O'] = 0x18, ['P'] = 0x19, ['Q'] = 0x10, ['R'] = 0x13,
    ['S'] = 0x1F, ['T'] = 0x14, ['U'] = 0x16, ['V'] = 0x2F, ['W'] = 0x11, ['X'] = 0x2D,
    ['Y'] = 0x15, ['Z'] = 0x2C,
    [0x5B] = 0x5B, [0x5C] = 0x5C, [0x5D] = 0x5D,
    [0x60] = 0x52, [0x61] = 0x4F, [0x62] = 0x50, [0x63] = 0x51, [0x64] = 0x4B, [0x65] = 0x4C,
    [0x66] = 0x4D, [0x67] = 0x47, [0x68] = 0x48, [0x69] = 0x49, [0x6A] = 0x37, [0x6B] = 0x4E,
    [0x6D] = 0x4A, [0x6E] = 0x53, [0x6F] = 0x35,
    [0x70] = 0x3B, [0x71] = 0x3C, [0x72] = 0x3D, [0x73] = 0x3E, [0x74] = 0x3F, [0x75] = 0x40,
    [0x76] = 0x41, [0x77] = 0x42, [0x78] = 0x43, [0x79] = 0x44, [0x7A] = 0x57, [0x7B] = 0x58,
    [0x7C] = 0x64, [0x7D] = 0x65, [0x7E] = 0x66, [0x7F] = 0x67, [0x80] = 0x68, [0x81] = 0x69,
    [0x82] = 0x6A, [0x83] = 0x6B, [0x84] = 0x6C, [0x85] = 0x6D, [0x86] = 0x6E, [0x87] = 0x76,
    [0x90] = 0x45, [0x91] = 0x46, [0xA0] = 0x2A, [0xA1] = 0x36, [0xA2] = 0x1D, [0xA3] = 0x1D,
    [0xA4] = 0x38, [0xA5] = 0x38,
    [0xBA] = 0x27, [0xBB] = 0x0D, [0xBC] = 0x33, [0xBD] = 0x0C, [0xBE] = 0x34, [0xBF] = 0x35,
    [0xC0] = 0x29, [0xDB] = 0x1A, [0xDC] = 0x2B, [0xDD] = 0x1B, [0xDE] = 0x28, [0xE2] = 0x56,
};

/* Keys whose set-1 code has the E0 prefix on a real keyboard. */
static int is_extended(uint32_t vk)
{
    switch (vk) {
    case 0x21: case 0x22: case 0x23: case 0x24: case 0x25: case 0x26: case 0x27: case 0x28:
    case 0x2C: case 0x2D: case 0x2E: case 0x5B: case 0x5C: case 0x5D: case 0x6F: case 0x90:
    case 0xA3: case 0xA5:
        return 1;
    }
    return 0;
}

API UINT MapVirtualKey(UINT code, UINT type)
{
    if (type != 0 || code > 0xFF)
        return 0;
    return scan_of[code];
}

/* ---- hooks and key state ---- */

#define MAX_HOOKS 8
static pthread_mutex_t kmu = PTHREAD_MUTEX_INITIALIZER;
static struct { HANDLE id; HOOKPROC proc; } hooks[MAX_HOOKS];   /* oldest first */
static int nhooks;
static HANDLE next_hook_id = 0x6B000000;
static uint32_t ui_tid;
static uint8_t keys[256];       /* which VKs are down (keys that were not swallowed) */
static int capslock;

uint32_t ui_thread_id(void)
{
    pthread_mutex_lock(&kmu);
    uint32_t t = ui_tid;
    pthread_mutex_unlock(&kmu);
    return t ? t : current_tid();
}

/* One key event as Windows delivers it: hooks first (newest first), then the foreground.
 * Returns 1 when a hook swallowed it. */
static int key_event(uint32_t vk, uint32_t scan, int up, int ext, int injected,
                     ULONG_PTR extra, uint32_t time)
{
    HOOKPROC procs[MAX_HOOKS];
    int n;
    pthread_mutex_lock(&kmu);
    int altdown = keys[0x12] || keys[0xA4] || keys[0xA5];
    for (n = 0; n < nhooks; n++)
        procs[n] = hooks[nhooks - 1 - n].proc;
    pthread_mutex_unlock(&kmu);

    int isalt = vk == 0x12 || vk == 0xA4 || vk == 0xA5;
    KBDLLHOOKSTRUCT kb;
    kb.vkCode = vk;
    kb.scanCode = scan;
    kb.flags = (ext ? LLKHF_EXTENDED : 0) | (injected ? LLKHF_INJECTED : 0) |
               ((isalt ? !up : altdown) ? LLKHF_ALTDOWN : 0) | (up ? LLKHF_UP : 0);
    kb.time = time;
    kb.dwExtraInfo = extra;
    WPARAM wp = (altdown || isalt) ? (up ? WM_SYSKEYUP : WM_SYSKEYDOWN)
                                   : (up ? WM_KEYUP : WM_KEYDOWN);
    for (int i = 0; i < n; i++)
        if (procs[i](0, wp, (LPARAM)&kb) != 0)
            return 1;

    pthread_mutex_lock(&kmu);
    if (!up && vk == 0x14 && !keys[0x14])
        capslock = !capslock;
    keys[vk & 0xFF] = !up;
    unsigned mods = 0;
    if (keys[0x10] || keys[0xA0] || keys[0xA1])
        mods |= MOD_SHIFT;
    if (keys[0x11] || keys[0xA2] || keys[0xA3])
        mods |= MOD_CTRL;
    if (keys[0x12] || keys[0xA4] || keys[0xA5])
        mods |= MOD_ALT;
    if (capslock)
        mods |= MOD_CAPS;
    pthread_mutex_unlock(&kmu);

    if (foreground() == EDITOR_HWND)
        editor_key(vk, up, mods);
    return 0;
}

API UINT SendInput(UINT n, const INPUT *in, int32_t cb)
{
    if (cb != (int32_t)sizeof(INPUT) || !in)
        return 0;
    for (UINT i = 0; i < n; i++) {
        if (in[i].type != INPUT_KEYBOARD)
            continue;
        const KEYBDINPUT *k = &in[i].u.ki;
        uint32_t vk = k->wVk;
        if (vk == 0 || vk > 0xFE)
            continue;
        key_event(vk, k->wScan ? k->wScan : scan_of[vk], (k->dwFlags & KEYEVENTF_KEYUP) != 0,
                  (k->dwFlags & KEYEVENTF_EXTENDEDKEY) != 0, 1, k->dwExtraInfo,
                  k->time ? k->time : now_ms());
    }
    return n;
}

/* ---- the keyboard thread ---- */

static const struct { const char *name; uint8_t vk; } key_names[] = {
    { "BackSpace", 0x08 }, { "Tab", 0x09 }, { "Enter", 0x0D }, { "Shift", 0x10 },
    { "Control", 0x11 }, { "Alt", 0x12 }, { "Pause", 0x13 }, { "CapsLock", 0x14 },
    { "Kana", 0x15 }, { "Kanji", 0x19 }, { "Escape", 0x1B }, { "Convert", 0x1C },
    { "NonConvert", 0x1D }, { "Space", 0x20 }, { "PageUp", 0x21 }, { "PageDown", 0x22 },
    { "End", 0x23 }, { "Home", 0x24 }, { "Left", 0x25 }, { "Up", 0x26 }, { "Right", 0x27 },
    { "Down", 0x28 }, { "PrintScreen", 0x2C }, { "Insert", 0x2D }, { "Delete", 0x2E },
    { "LWin", 0x5B }, { "RWin", 0x5C }, { "Apps", 0x5D }, { "Multiply", 0x6A },
    { "Add", 0x6B }, { "Separator", 0x6C }, { "Subtract", 0x6D }, { "Decimal", 0x6E },
    { "Divide", 0x6F }, { "NumLock", 0x90 }, { "ScrollLock", 0x91 }, { "LShift", 0xA0 },
    { "RShift", 0xA1 }, { "LControl", 0xA2 }, { "RControl", 0xA3 }, { "LAlt", 0xA4 },
    { "RAlt", 0xA5 }, { "Oem1", 0xBA }, { "OemPlus", 0xBB }, { "OemComma", 0xBC },
    { "OemMinus", 0xBD }, { "OemPeriod", 0xBE }, { "Oem2", 0xBF }, { "Oem3", 0xC0 },
    { "Oem4", 0xDB }, { "Oem5", 0xDC }, { "Oem6", 0xDD }, { "Oem7", 0xDE }, { "Oem102", 0xE2 },
};

/* A Keycode name (A, D0, F12, NumPad3, Enter, ...; case-insensitive) or a number (0x5A). */
static int vk_of(const char *s)
{
    size_t n = strlen(s);
    if (n == 1 && isalpha((unsigned char)s[0]))
        return toupper((unsigned char)s[0]);
    if (n == 2 && (s[0] == 'D' || s[0] == 'd') && isdigit((unsigned char)s[1]))
        return '0' + (s[1] - '0');
    if ((n == 2 || n == 3) && (s[0] == 'F' || s[0] == 'f') && isdigit((unsigned char)s[1]) &&
        (n == 2 || isdigit((unsigned char)s[2]))) {
        int f = atoi(s + 1);
        return f >= 1 && f <= 24 ? 0x70 + f - 1 : -1;
    }
    if (n == 7 && strncasecmp(s, "NumPad", 6) == 0 && isdigit((unsigned char)s[6]))
        return 0x60 + (s[6] - '0');
    for (size_t i = 0; i < sizeof key_names / sizeof key_names[0]; i++)
        if (strcasecmp(s, key_names[i].name) == 0)
            return key_names[i].vk;
    if (isdigit((unsigned char)s[0])) {
        char *end;
        long v = strtol(s, &end, 0);
        if (*end == 0 && v > 0 && v < 0xFF)
            return (int)v;
    }
    return -1;
}

static void physical(uint32_t vk, int up)
{
    key_event(vk, scan_of[vk], up, is_extended(vk), 0, 0, now_ms());
}

/* The events of one line are delivered on a short-lived thread. Under Mono, a native thread
 * that has run a managed delegate (the hook) stays attached to the runtime until it ends,
 * and at exit the runtime waits for it, which a thread blocked in read() never ends: the
 * program could not exit. A thread that ends is detached by the runtime itself. */
struct line_job { uint32_t vk; int down, up; };

static void *deliver(void *arg)
{
    const struct line_job *j = arg;
    if (j->down)
        physical(j->vk, 0);
    if (j->up)
        physical(j->vk, 1);
    return NULL;
}

static void keyboard_line(char *line)
{
    char verb[16], name[64];
    if (sscanf(line, " %15s %63s", verb, name) != 2 || verb[0] == '#')
        return;
    int vk = vk_of(name);
    if (vk < 0) {
        fprintf(stderr, "win32 stand-in: unknown key in PASSER_KEYBOARD line: %s\n", line);
        return;
    }
    struct line_job j = { (uint32_t)vk, strcmp(verb, "up") != 0, strcmp(verb, "down") != 0 };
    if (strcmp(verb, "down") != 0 && strcmp(verb, "up") != 0 && strcmp(verb, "press") != 0) {
        fprintf(stderr, "win32 stand-in: unknown PASSER_KEYBOARD line: %s\n", line);
        return;
    }
    pthread_t t;
    if (pthread_create(&t, NULL, deliver, &j) == 0)
        pthread_join(t, NULL);
    else
        deliver(&j);
    editor_settle(5000);
}

static void *keyboard_main(void *arg)
{
    const char *path = arg;
    struct stat st;
    int fd = -1, fifo = 0;
    while (fd < 0) {                 /* wait for the file or FIFO to exist */
        if (stat(path, &st) == 0) {
            fifo = S_ISFIFO(st.st_mode);
            fd = open(path, (fifo ? O_RDWR : O_RDONLY) | O_CLOEXEC);
        }
        if (fd < 0)
            sleep_ms(100);
    }
    char buf[4096];
    size_t have = 0;
    off_t pos = 0;
    for (;;) {
        ssize_t r = read(fd, buf + have, sizeof buf - 1 - have);
        if (r < 0 && errno == EINTR)
            continue;
        if (r <= 0) {
            if (fifo && r < 0)
                break;
            /* a regular file at its end: poll for appended lines (start over if truncated) */
            sleep_ms(20);
            if (!fifo && fstat(fd, &st) == 0 && st.st_size < pos) {
                lseek(fd, 0, SEEK_SET);
                pos = 0;
                have = 0;
            }
            continue;
        }
        pos += r;
        have += (size_t)r;
        buf[have] = 0;
        char *start = buf, *nl;
        while ((nl = memchr(start, '\n', have - (size_t)(start - buf))) != NULL) {
            *nl = 0;
            keyboard_line(start);
            start = nl + 1;
        }
        have -= (size_t)(start - buf);
        memmove(buf, start, have);
        if (have == sizeof buf - 1)  /* an overlong line: drop it */
            have = 0;
    }
    close(fd);
    return NULL;
}

static void start_keyboard(void)
{
    static int started;
    const char *p = getenv("PASSER_KEYBOARD");
    if (started || !p || !*p)
        return;
    started = 1;
    pthread_t t;
    if (pthread_create(&t, NULL, keyboard_main, strdup(p)) == 0)
        pthread_detach(t);
}

API HANDLE SetWindowsHookExW(int32_t id, HOOKPROC proc, HANDLE mod, DWORD tid)
{
    (void)mod; (void)tid;
    if (id != WH_KEYBOARD_LL || !proc)
        return 0;
    pthread_mutex_lock(&kmu);
    if (nhooks == MAX_HOOKS) {
        pthread_mutex_unlock(&kmu);
        return 0;
    }
    HANDLE h = ++next_hook_id;
    hooks[nhooks].id = h;
    hooks[nhooks].proc = proc;
    nhooks++;
    ui_tid = current_tid();
    start_keyboard();
    pthread_mutex_unlock(&kmu);
    return h;
}

API BOOL UnhookWindowsHookEx(HANDLE h)
{
    BOOL found = 0;
    pthread_mutex_lock(&kmu);
    for (int i = 0; i < nhooks; i++) {
        if (hooks[i].id == h) {
            memmove(&hooks[i], &hooks[i + 1], (size_t)(nhooks - i - 1) * sizeof hooks[0]);
            nhooks--;
            found = 1;
            break;
        }
    }
    pthread_mutex_unlock(&kmu);
    return found;
}

API LRESULT CallNextHookEx(HANDLE h, int32_t code, WPARAM w, LPARAM l)
{
    (void)h; (void)code; (void)w; (void)l;
    return 0;
}
