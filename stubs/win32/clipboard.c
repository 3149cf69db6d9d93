/*
 * Stand-in for Windows (not project logic): the X CLIPBOARD as the stand-in editor uses it.
 * Copying makes the stand-in the CLIPBOARD owner (its own connection and window, served by
 * one thread that answers TARGETS, TIMESTAMP and the text targets, and refuses the rest);
 * pasting reads the CLIPBOARD's text with `xclip -o` (whoever owns it, the program included).
 */
#define _GNU_SOURCE
#include "win32.h"
#include <X11/Xatom.h>
#include <X11/Xlib.h>
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <pthread.h>
#include <spawn.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <time.h>
#include <unistd.h>

extern char **environ;

/* ---- owning the CLIPBOARD ---- */

static pthread_mutex_t cmu = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t ccv = PTHREAD_COND_INITIALIZER;
static int cstate;                 /* 0 not tried, 1 running, -1 no X */
static Display *cd;
static Window cw;
static int wake[2];
static Atom A_CLIPBOARD, A_TARGETS, A_TIMESTAMP, A_UTF8, A_TEXT, A_PLAIN, A_STAMP;
static char *cdata;                /* the text served (UTF-8), under cmu */
static size_t clen;
static Time own_time;
static int owned, want_own;
static unsigned own_done;

static void serve(const XSelectionRequestEvent *rq)
{
    XSelectionEvent ne;
    memset(&ne, 0, sizeof ne);
    ne.type = SelectionNotify;
    ne.display = rq->display;
    ne.requestor = rq->requestor;
    ne.selection = rq->selection;
    ne.target = rq->target;
    ne.time = rq->time;
    ne.property = None;
    Atom prop = rq->property != None ? rq->property : rq->target;
    size_t max = (size_t)XExtendedMaxRequestSize(cd);
    if (!max)
        max = (size_t)XMaxRequestSize(cd);
    max = max * 4 - 64;            /* no INCR transfers: larger texts are refused */

    pthread_mutex_lock(&cmu);
    if (rq->selection == A_CLIPBOARD && owned) {
        if (rq->target == A_TARGETS) {
            Atom t[] = { A_TARGETS, A_TIMESTAMP, A_UTF8, A_PLAIN, A_TEXT, XA_STRING };
            XChangeProperty(cd, rq->requestor, prop, XA_ATOM, 32, PropModeReplace,
                            (unsigned char *)t, (int)(sizeof t / sizeof t[0]));
            ne.property = prop;
        } else if (rq->target == A_TIMESTAMP) {
            long t = (long)own_time;
            XChangeProperty(cd, rq->requestor, prop, XA_INTEGER, 32, PropModeReplace,
                            (unsigned char *)&t, 1);
            ne.property = prop;
        } else if ((rq->target == A_UTF8 || rq->target == A_TEXT || rq->target == A_PLAIN) &&
                   clen <= max) {
            XChangeProperty(cd, rq->requestor, prop, rq->target == A_PLAIN ? A_PLAIN : A_UTF8, 8,
                            PropModeReplace, (unsigned char *)cdata, (int)clen);
            ne.property = prop;
        } else if (rq->target == XA_STRING) {
            size_t n = 0;
            char *latin1 = conv_alloc("ISO-8859-1", "UTF-8", cdata, clen, &n);
            if (latin1 && n <= max) {
                XChangeProperty(cd, rq->requestor, prop, XA_STRING, 8, PropModeReplace,
                                (unsigned char *)latin1, (int)n);
                ne.property = prop;
            }
            free(latin1);
        }
    }
    pthread_mutex_unlock(&cmu);
    XSendEvent(cd, rq->requestor, False, NoEventMask, (XEvent *)&ne);
    XFlush(cd);
}

static void take_ownership(void)
{
    /* a server timestamp for the ownership: from a zero-length property append */
    XChangeProperty(cd, cw, A_STAMP, XA_STRING, 8, PropModeAppend, (unsigned char *)"", 0);
    XEvent ev;
    XWindowEvent(cd, cw, PropertyChangeMask, &ev);
    XSetSelectionOwner(cd, A_CLIPBOARD, cw, ev.xproperty.time);
    int ok = XGetSelectionOwner(cd, A_CLIPBOARD) == cw;
    pthread_mutex_lock(&cmu);
    own_time = ev.xproperty.time;
    owned = ok;
    want_own = 0;
    own_done++;
    pthread_cond_broadcast(&ccv);
    pthread_mutex_unlock(&cmu);
}

static void *owner_main(void *arg)
{
    (void)arg;
    for (;;) {
        while (XPending(cd)) {
            XEvent ev;
            XNextEvent(cd, &ev);
            if (ev.type == SelectionRequest) {
                serve(&ev.xselectionrequest);
            } else if (ev.type == SelectionClear) {
                pthread_mutex_lock(&cmu);
                owned = 0;
                pthread_mutex_unlock(&cmu);
            }
        }
        struct pollfd p[2] = { { ConnectionNumber(cd), POLLIN, 0 }, { wake[0], POLLIN, 0 } };
        if (poll(p, 2, -1) < 0)
            continue;
        if (p[1].revents & POLLIN) {
            char b[16];
            while (read(wake[0], b, sizeof b) > 0)
                ;
            pthread_mutex_lock(&cmu);
            int want = want_own;
            pthread_mutex_unlock(&cmu);
            if (want)
                take_ownership();
        }
    }
    return NULL;
}

static int owner_ready(void)        /* under cmu */
{
    if (cstate)
        return cstate > 0;
    cstate = -1;
    cd = XOpenDisplay(NULL);
    if (!cd)
        return 0;
    if (pipe2(wake, O_CLOEXEC | O_NONBLOCK) != 0) {
        XCloseDisplay(cd);
        cd = NULL;
        return 0;
    }
    x_own_display(cd);
    cw = XCreateSimpleWindow(cd, DefaultRootWindow(cd), -10, -10, 1, 1, 0, 0, 0);
    XSelectInput(cd, cw, PropertyChangeMask);
    A_CLIPBOARD = XInternAtom(cd, "CLIPBOARD", False);
    A_TARGETS = XInternAtom(cd, "TARGETS", False);
    A_TIMESTAMP = XInternAtom(cd, "TIMESTAMP", False);
    A_UTF8 = XInternAtom(cd, "UTF8_STRING", False);
    A_TEXT = XInternAtom(cd, "TEXT", False);
    A_PLAIN = XInternAtom(cd, "text/plain;charset=utf-8", False);
    A_STAMP = XInternAtom(cd, "_PASSER_STANDIN_STAMP", False);
    XFlush(cd);
    pthread_t t;
    if (pthread_create(&t, NULL, owner_main, NULL) != 0)
        return 0;
    pthread_detach(t);
    cstate = 1;
    return 1;
}

/* Put text on the CLIPBOARD; returns once the stand-in owns it (1) or failed (0). */
int clipboard_own(const char *utf8, size_t n)
{
    pthread_mutex_lock(&cmu);
    if (!owner_ready()) {
        pthread_mutex_unlock(&cmu);
        return 0;
    }
    char *copy = malloc(n + 1);
    if (!copy) {
        pthread_mutex_unlock(&cmu);
        return 0;
    }
    memcpy(copy, utf8, n);
    copy[n] = 0;
    free(cdata);
    cdata = copy;
    clen = n;
    want_own = 1;
    unsigned target = own_done + 1;
    if (write(wake[1], "o", 1) < 0) { /* pipe full: a wake-up is pending anyway */ }
    struct timespec dl;
    clock_gettime(CLOCK_REALTIME, &dl);
    dl.tv_sec += 3;
    while (own_done < target)
        if (pthread_cond_timedwait(&ccv, &cmu, &dl) == ETIMEDOUT)
            break;
    int ok = own_done >= target && owned;
    pthread_mutex_unlock(&cmu);
    return ok;
}

/* ---- reading the CLIPBOARD (xclip) ---- */

static int spawn_reader(char *const argv[], int out_fd, pid_t *pid)
{
    posix_spawn_file_actions_t fa;
    posix_spawn_file_actions_init(&fa);
    posix_spawn_file_actions_addopen(&fa, 0, "/dev/null", O_RDONLY, 0);
    posix_spawn_file_actions_adddup2(&fa, out_fd, 1);
    posix_spawn_file_actions_addopen(&fa, 2, "/dev/null", O_WRONLY, 0);
    posix_spawn_file_actions_addclosefrom_np(&fa, 3);
    int r = posix_spawnp(pid, argv[0], &fa, NULL, argv, environ);
    posix_spawn_file_actions_destroy(&fa);
    return r == 0;
}

/* The CLIPBOARD's text (malloc'ed UTF-8, NUL-terminated), NULL when there is none. */
char *clipboard_text(size_t *n)
{
    static char *const argv[] = { "timeout", "3", "xclip", "-selection", "clipboard", "-o", NULL };
    int p[2];
    pid_t pid;
    if (pipe2(p, O_CLOEXEC) != 0)
        return NULL;
    int ok = spawn_reader(argv, p[1], &pid);
    close(p[1]);
    if (!ok) {
        close(p[0]);
        return NULL;
    }
    size_t got = 0, c = 256;
    char *buf = malloc(c);
    while (buf) {
        if (got + 1 >= c) {
            char *b = realloc(buf, c *= 2);
            if (!b)
                free(buf);
            buf = b;
            if (!buf)
                break;
        }
        ssize_t r = read(p[0], buf + got, c - got - 1);
        if (r < 0 && errno == EINTR)
            continue;
        if (r <= 0)
            break;
        got += (size_t)r;
    }
    close(p[0]);
    int st = 0;
    while (waitpid(pid, &st, 0) < 0 && errno == EINTR)
        ;
    if (!buf || !WIFEXITED(st) || WEXITSTATUS(st) != 0) {
        free(buf);
        return NULL;
    }
    buf[got] = 0;
    *n = got;
    return buf;
}
