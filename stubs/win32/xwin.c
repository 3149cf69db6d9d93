/*
 * Stand-in for Windows (not project logic): the X11 side of the user32 stand-in.
 * A Mono window handle is its X window id; messages reach its WndProc as the
 * "_SWF_PostMessageAtom" ClientMessage that Mono's X11 driver understands. Also the
 * clipboard-viewer thread (XFixes selection-owner notifications -> WM_DRAWCLIPBOARD).
 * Without an X server every function here does nothing and reports failure.
 */
#define _GNU_SOURCE
#include "win32.h"
#include <X11/Xlib.h>
#include <X11/extensions/Xfixes.h>
#include <pthread.h>
#include <string.h>

static pthread_mutex_t xmu = PTHREAD_MUTEX_INITIALIZER;
static Display *xd;            /* the stand-in's own connection, used under xmu */
static Display *vd;            /* the clipboard viewer thread's connection */
static int xtried;
static int xerr;
static XErrorHandler prev_handler;
static Atom post_atom;

__attribute__((constructor)) static void x_threads(void)
{
    XInitThreads();
}

/* Errors on our own connections (e.g. a window that was destroyed meanwhile) are only
 * recorded; errors on other connections (Mono's) go to the handler that was there. */
static Display *other_own;     /* the clipboard owner's connection (clipboard.c) */

static int on_xerror(Display *d, XErrorEvent *e)
{
    if ((xd && d == xd) || (vd && d == vd) || (other_own && d == other_own)) {
        xerr = e->error_code ? e->error_code : 1;
        return 0;
    }
    return prev_handler ? prev_handler(d, e) : 0;
}

static void hook_errors(void)
{
    XErrorHandler h = XSetErrorHandler(on_xerror);
    if (h != on_xerror)
        prev_handler = h;
}

/* Errors on d (one of the stand-in's connections) are ignored from now on. */
void x_own_display(void *d)
{
    other_own = d;
    hook_errors();
}

static Display *x_begin(void)
{
    pthread_mutex_lock(&xmu);
    if (!xd && !xtried) {
        xtried = 1;
        xd = XOpenDisplay(NULL);
        if (xd) {
            post_atom = XInternAtom(xd, "_SWF_PostMessageAtom", False);
        }
    }
    if (!xd) {
        pthread_mutex_unlock(&xmu);
        return NULL;
    }
    hook_errors();
    xerr = 0;
    return xd;
}

/* Ends a section begun by a successful x_begin; returns the X error seen (0 none). */
static int x_end(int sync)
{
    if (sync)
        XSync(xd, False);
    int e = xerr;
    pthread_mutex_unlock(&xmu);
    return e;
}

static int is_xid(HWND h)
{
    return h > 1 && (uintptr_t)h <= 0x1FFFFFFFu;
}

int x_post(HWND h, UINT msg, WPARAM w, LPARAM l)
{
    if (!is_xid(h))
        return 0;
    Display *d = x_begin();
    if (!d)
        return 0;
    XEvent ev;
    memset(&ev, 0, sizeof ev);
    ev.xclient.type = ClientMessage;
    ev.xclient.display = d;
    ev.xclient.window = (Window)h;
    ev.xclient.message_type = post_atom;
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = (long)h;
    ev.xclient.data.l[1] = (long)msg;
    ev.xclient.data.l[2] = (long)w;
    ev.xclient.data.l[3] = (long)l;
    Status s = XSendEvent(d, (Window)h, False, NoEventMask, &ev);
    int e = x_end(1);
    return s != 0 && e == 0;
}

int x_window_state(HWND h)
{
    if (!is_xid(h))
        return -1;
    Display *d = x_begin();
    if (!d)
        return -1;
    XWindowAttributes a;
    Status s = XGetWindowAttributes(d, (Window)h, &a);
    int e = x_end(0);
    if (!s || e)
        return -1;
    return a.map_state == IsViewable;
}

/* Raise the window's top-level ancestor (and the window) and give it the X input focus. */
int x_activate(HWND h)
{
    if (!is_xid(h))
        return 0;
    Display *d = x_begin();
    if (!d)
        return 0;
    XWindowAttributes a;
    if (!XGetWindowAttributes(d, (Window)h, &a) || xerr) {
        x_end(0);
        return 0;
    }
    Window w = (Window)h, root = 0, parent = 0, *kids = NULL;
    unsigned int n = 0;
    for (int depth = 0; depth < 64; depth++) {
        if (!XQueryTree(d, w, &root, &parent, &kids, &n) || xerr)
            break;
        if (kids)
            XFree(kids);
        kids = NULL;
        if (parent == root || parent == 0)
            break;
        w = parent;
    }
    XRaiseWindow(d, w);
    if (w != (Window)h)
        XRaiseWindow(d, (Window)h);
    if (a.map_state == IsViewable)
        XSetInputFocus(d, (Window)h, RevertToParent, CurrentTime);
    return x_end(1) == 0;
}

int x_geometry(HWND h, RECT *r)
{
    if (!is_xid(h))
        return 0;
    Display *d = x_begin();
    if (!d)
        return 0;
    XWindowAttributes a;
    int x = 0, y = 0, ok = 0;
    Window child;
    if (XGetWindowAttributes(d, (Window)h, &a) && !xerr)
        ok = XTranslateCoordinates(d, (Window)h, a.root, 0, 0, &x, &y, &child) && !xerr;
    x_end(0);
    if (!ok)
        return 0;
    r->left = x;
    r->top = y;
    r->right = x + a.width;
    r->bottom = y + a.height;
    return 1;
}

int x_to_screen(HWND h, POINT *p)
{
    if (!is_xid(h))
        return 0;
    Display *d = x_begin();
    if (!d)
        return 0;
    int x = 0, y = 0;
    Window child;
    int ok = XTranslateCoordinates(d, (Window)h, DefaultRootWindow(d), p->x, p->y, &x, &y, &child);
    int e = x_end(0);
    if (!ok || e)
        return 0;
    p->x = x;
    p->y = y;
    return 1;
}

/* ---- clipboard viewers ---- */

#define MAX_VIEWERS 8
static pthread_mutex_t vmu = PTHREAD_MUTEX_INITIALIZER;
static HWND viewers[MAX_VIEWERS];
static int viewer_started;

static void *viewer_main(void *arg)
{
    (void)arg;
    Display *d = XOpenDisplay(NULL);
    if (!d)
        return NULL;
    int evbase = 0, errbase = 0, major = 0, minor = 0;
    if (!XFixesQueryExtension(d, &evbase, &errbase) || !XFixesQueryVersion(d, &major, &minor)) {
        XCloseDisplay(d);
        return NULL;
    }
    vd = d;
    Atom clip = XInternAtom(d, "CLIPBOARD", False);
    XFixesSelectSelectionInput(d, DefaultRootWindow(d), clip, XFixesSetSelectionOwnerNotifyMask);
    XFlush(d);
    Window last_owner = None;
    Time last_time = 0;
    for (;;) {
        XEvent ev;
        XNextEvent(d, &ev);
        if (ev.type != evbase + XFixesSelectionNotify)
            continue;
        /* One notification per copy, as on Windows: Mono's Clipboard.SetText clears the owner,
         * then sets the same owner with the same time several times */
        XFixesSelectionNotifyEvent *sn = (XFixesSelectionNotifyEvent *)&ev;
        if (sn->owner == None || (sn->owner == last_owner && sn->selection_timestamp == last_time))
            continue;
        last_owner = sn->owner;
        last_time = sn->selection_timestamp;
        HWND targets[MAX_VIEWERS];
        pthread_mutex_lock(&vmu);
        memcpy(targets, viewers, sizeof targets);
        pthread_mutex_unlock(&vmu);
        for (int i = 0; i < MAX_VIEWERS; i++)
            if (targets[i])
                x_post(targets[i], WM_DRAWCLIPBOARD, 0, 0);
    }
    return NULL;
}

void x_viewer_add(HWND h)
{
    pthread_mutex_lock(&vmu);
    int i, free_slot = -1;
    for (i = 0; i < MAX_VIEWERS; i++) {
        if (viewers[i] == h)
            break;
        if (!viewers[i] && free_slot < 0)
            free_slot = i;
    }
    if (i == MAX_VIEWERS && free_slot >= 0)
        viewers[free_slot] = h;
    if (!viewer_started) {
        pthread_t t;
        viewer_started = 1;
        if (pthread_create(&t, NULL, viewer_main, NULL) == 0)
            pthread_detach(t);
    }
    pthread_mutex_unlock(&vmu);
}

void x_viewer_remove(HWND h)
{
    pthread_mutex_lock(&vmu);
    for (int i = 0; i < MAX_VIEWERS; i++)
        if (viewers[i] == h)
            viewers[i] = 0;
    pthread_mutex_unlock(&vmu);
}
