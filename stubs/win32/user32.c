/*
 * Stand-in for Windows (not project logic): user32 windows, messages and foreground.
 * The foreground application is a stand-in text editor (editor.c) with a fixed fake hwnd;
 * the program's own windows are X windows reached through xwin.c.
 * The keyboard functions of user32 are in keyboard.c.
 */
#define _GNU_SOURCE
#include "win32.h"
#include <pthread.h>
#include <string.h>
#include <unistd.h>

/* ---- foreground ---- */

/* A window that was made foreground but is not mapped yet keeps the foreground this long
 * (Mono may not have flushed its XMapWindow yet); once seen viewable, it keeps it until
 * it is no longer viewable. */
#define FG_GRACE_MS 1000u

static pthread_mutex_t fgmu = PTHREAD_MUTEX_INITIALIZER;
static HWND fg;               /* 0: the editor */
static uint32_t fg_since;
static int fg_seen;           /* fg has been seen viewable (and was given the X focus) */

static BOOL make_foreground(HWND h)
{
    if (h == EDITOR_HWND) {
        pthread_mutex_lock(&fgmu);
        fg = 0;
        pthread_mutex_unlock(&fgmu);
        return 1;
    }
    int st = x_window_state(h);
    if (st < 0)
        return 0;
    x_activate(h);
    pthread_mutex_lock(&fgmu);
    fg = h;
    fg_since = now_ms();
    fg_seen = st == 1;
    pthread_mutex_unlock(&fgmu);
    return 1;
}

HWND foreground(void)
{
    pthread_mutex_lock(&fgmu);
    HWND h = fg;
    uint32_t since = fg_since;
    int seen = fg_seen;
    pthread_mutex_unlock(&fgmu);
    if (!h)
        return EDITOR_HWND;
    int st = x_window_state(h);
    if (st == 1 && !seen) {
        x_activate(h);
        seen = 1;
    }
    int keep = st == 1 || (st == 0 && !seen && now_ms() - since < FG_GRACE_MS);
    pthread_mutex_lock(&fgmu);
    if (fg == h) {
        if (keep)
            fg_seen = seen;
        else
            fg = 0;
    }
    pthread_mutex_unlock(&fgmu);
    return keep ? h : EDITOR_HWND;
}

API HWND GetForegroundWindow(void)
{
    return foreground();
}

API HWND GetFocus(void)
{
    return foreground();
}

API BOOL SetForegroundWindow(HWND h)
{
    return make_foreground(h);
}

API BOOL BringWindowToTop(HWND h)
{
    return make_foreground(h);
}

/* ---- messages ---- */

API LRESULT SendMessage(HWND h, int32_t msg, WPARAM w, LPARAM l)
{
    if (h == EDITOR_HWND) {
        if (msg == WM_CHAR)
            editor_char((uint32_t)w);
        return 0;
    }
    x_post(h, (UINT)msg, w, l);
    return 0;
}

API BOOL PostMessage(HWND h, int32_t msg, WPARAM w, LPARAM l)
{
    if (h == EDITOR_HWND) {
        if (msg == WM_CHAR)
            editor_char((uint32_t)w);
        return 1;
    }
    return x_post(h, (UINT)msg, w, l);
}

/* ---- threads ---- */

typedef struct {
    DWORD cbSize, flags;
    HWND hwndActive, hwndFocus, hwndCapture, hwndMenuOwner, hwndMoveSize, hwndCaret;
    RECT rcCaret;
} GUITHREADINFO;

API DWORD GetWindowThreadProcessId(HWND h, DWORD *pid)
{
    if (h == EDITOR_HWND) {
        if (pid)
            *pid = EDITOR_PID;
        return EDITOR_TID;
    }
    if (!h) {
        if (pid)
            *pid = 0;
        return 0;
    }
    if (pid)
        *pid = (DWORD)getpid();
    return ui_thread_id();
}

API BOOL GetGUIThreadInfo(DWORD tid, GUITHREADINFO *gui)
{
    if (!gui)
        return 0;
    DWORD cb = gui->cbSize;
    memset(gui, 0, sizeof *gui);
    gui->cbSize = cb;
    if (tid == EDITOR_TID || (tid == 0 && foreground() == EDITOR_HWND)) {
        gui->hwndActive = EDITOR_HWND;
        gui->hwndFocus = EDITOR_HWND;
    }
    return 1;
}

API BOOL AttachThreadInput(DWORD attach, DWORD to, BOOL on)
{
    (void)attach; (void)to; (void)on;
    return 1;
}

/* ---- geometry ---- */

API BOOL GetWindowRect(HWND h, RECT *r)
{
    if (!r)
        return 0;
    if (h == EDITOR_HWND) {
        r->left = 100;
        r->top = 100;
        r->right = 740;
        r->bottom = 580;
        return 1;
    }
    return x_geometry(h, r);
}

API BOOL GetCaretPos(POINT *p)
{
    if (p)
        p->x = p->y = 0;
    return 0;
}

API BOOL ClientToScreen(HWND h, POINT *p)
{
    if (!p)
        return 0;
    if (h == EDITOR_HWND)
        return 1;
    return x_to_screen(h, p);
}

API BOOL SetWindowPos(HWND h, HWND after, int32_t x, int32_t y, int32_t cx, int32_t cy, int32_t flags)
{
    (void)h; (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags;
    return 1;
}

/* ---- enumeration, classes ---- */

typedef BOOL (*WNDENUMPROC)(HWND, LPARAM);

API BOOL EnumWindows(WNDENUMPROC proc, LPARAM l)
{
    if (proc)
        proc(EDITOR_HWND, l);
    return 1;
}

API int32_t GetClassNameW(HWND h, WCHAR *buf, int32_t max)
{
    if (!h || !buf || max <= 0)
        return 0;
    const char *name = h == EDITOR_HWND ? "Edit" : "WindowsForms10.Window";
    return (int32_t)copy_utf8_to_wbuf(buf, (size_t)max, name);
}

/* ---- clipboard viewer ---- */

API HWND SetClipboardViewer(HWND h)
{
    if (h) {
        x_viewer_add(h);
        /* Windows sends the new viewer one WM_DRAWCLIPBOARD at once. */
        x_post(h, WM_DRAWCLIPBOARD, 0, 0);
    }
    return 0;
}

/* The character a key gives with the key state (US layout), as WM_CHAR would carry it. */
API int32_t ToUnicode(UINT vk, UINT scan, const uint8_t *state, WCHAR *buf, int32_t cch, UINT flags)
{
    (void)flags;
    if (!state || !buf || cch < 1 || (scan & 0x8000))
        return 0;
    int shift = (state[0x10] | state[0xA0] | state[0xA1]) & 0x80;
    int ctrl = (state[0x11] | state[0xA2] | state[0xA3]) & 0x80;
    int alt = (state[0x12] | state[0xA4] | state[0xA5]) & 0x80;
    int c = 0;
    if (vk == 0x08 || vk == 0x09 || vk == 0x1B)
        c = (int)vk;
    else if (vk == 0x0D)
        c = '\r';
    else if (ctrl && !alt)
        c = (vk >= 'A' && vk <= 'Z') ? (int)(vk - 'A' + 1) : 0;
    else if (!ctrl)
        c = vk_char(vk, shift != 0, state[0x14] & 1);
    if (!c)
        return 0;
    buf[0] = (WCHAR)c;
    return 1;
}

API BOOL ChangeClipboardChain(HWND remove, HWND next)
{
    (void)next;
    x_viewer_remove(remove);
    return 1;
}

API HANDLE GetKeyboardLayout(DWORD tid)
{
    (void)tid;
    return (HANDLE)0x04110411;
}
