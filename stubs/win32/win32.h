/*
 * Stand-in for Windows (not project logic): shared declarations of the native stand-in
 * for user32/kernel32/shell32/comctl32/imm32 used when Passer runs under Mono on Linux.
 * Windows types are mapped to fixed-width C types (x86_64 layout).
 */
#ifndef WIN32_STANDIN_H
#define WIN32_STANDIN_H

#include <stdint.h>
#include <stddef.h>

#define API __attribute__((visibility("default")))

typedef intptr_t HWND;
typedef intptr_t WPARAM;
typedef intptr_t LPARAM;
typedef intptr_t LRESULT;
typedef intptr_t HANDLE;
typedef uint32_t UINT;
typedef uint32_t DWORD;
typedef uint16_t WORD;
typedef uint16_t WCHAR;
typedef int32_t BOOL;
typedef uintptr_t ULONG_PTR;

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { int32_t x, y; } POINT;

/* The stand-in editor: ids that no X window id (29 bits) nor Linux tid/pid can take. */
#define EDITOR_HWND ((HWND)0x40000001)
#define EDITOR_TID  0x7E000001u
#define EDITOR_PID  0x7E000002u

#define WM_KEYDOWN        0x0100
#define WM_KEYUP          0x0101
#define WM_CHAR           0x0102
#define WM_SYSKEYDOWN     0x0104
#define WM_SYSKEYUP       0x0105
#define WM_DRAWCLIPBOARD  0x0308

/* Modifier snapshot carried with each key event to the editor. */
#define MOD_SHIFT 1u
#define MOD_CTRL  2u
#define MOD_ALT   4u
#define MOD_CAPS  8u

/* util.c */
char *conv_alloc(const char *to, const char *from, const char *in, size_t inlen, size_t *outlen);
size_t wlen(const WCHAR *s);
char *utf16_to_utf8(const WCHAR *s);
size_t copy_utf8_to_wbuf(WCHAR *dst, size_t cap, const char *utf8);
uint32_t current_tid(void);
uint32_t now_ms(void);
void sleep_ms(uint32_t ms);

/* xwin.c: X11 side (every function is a no-op / failure without an X server) */
int x_post(HWND h, UINT msg, WPARAM w, LPARAM l);
/* US layout: the character of a VK without and with Shift (0: not printable). */
int vk_char(uint32_t vk, int shift, int caps);
int x_window_state(HWND h);          /* -1 no such window / no X, 0 not viewable, 1 viewable */
int x_activate(HWND h);
int x_geometry(HWND h, RECT *r);
int x_to_screen(HWND h, POINT *p);
void x_own_display(void *display);
void x_viewer_add(HWND h);
void x_viewer_remove(HWND h);

/* user32.c */
HWND foreground(void);

/* keyboard.c */
uint32_t ui_thread_id(void);

/* clipboard.c */
int clipboard_own(const char *utf8, size_t n);
char *clipboard_text(size_t *n);

/* editor.c */
void editor_char(uint32_t code);
void editor_key(uint32_t vk, int up, unsigned mods);
void editor_settle(uint32_t timeout_ms);

#endif
