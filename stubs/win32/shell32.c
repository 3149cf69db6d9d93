/*
 * Stand-in for Windows (not project logic): shell32 SHGetFileInfoW. An existing path
 * gets a blank icon of the asked size (made with libgdiplus, the instance Mono uses, so
 * Icon.FromHandle accepts it), its type name from the extension, and attributes. No path
 * is a link here.
 */
#define _GNU_SOURCE
#include "win32.h"
#include <ctype.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define SHGFI_SMALLICON          0x001
#define SHGFI_USEFILEATTRIBUTES  0x010
#define SHGFI_ICON               0x100
#define SHGFI_TYPENAME           0x400
#define SHGFI_ATTRIBUTES         0x800
#define FILE_ATTRIBUTE_DIRECTORY 0x10
#define SFGAO_FOLDER             0x20000000u
#define SFGAO_FILESYSTEM         0x40000000u
#define PixelFormat32bppARGB     0x26200A

typedef struct {
    HANDLE hIcon;
    int32_t iIcon;
    DWORD dwAttributes;
    WCHAR szDisplayName[260];
    WCHAR szTypeName[80];
} SHFILEINFOW;

/* ---- libgdiplus ---- */

typedef struct {
    uint32_t GdiplusVersion;
    void *DebugEventCallback;
    BOOL SuppressBackgroundThread;
    BOOL SuppressExternalCodecs;
} GdiplusStartupInput;

static struct {
    int (*Startup)(ULONG_PTR *, const GdiplusStartupInput *, void *);
    int (*CreateBitmapFromScan0)(int32_t, int32_t, int32_t, int32_t, uint8_t *, void **);
    int (*BitmapSetPixel)(void *, int32_t, int32_t, uint32_t);
    int (*CreateHICONFromBitmap)(void *, void **);
    int (*DisposeImage)(void *);
} gdip;
static pthread_mutex_t gdip_mu = PTHREAD_MUTEX_INITIALIZER;
static int gdip_state;   /* 0 not tried, 1 ready, -1 unavailable */

static int gdip_ready(void)
{
    pthread_mutex_lock(&gdip_mu);
    if (gdip_state == 0) {
        gdip_state = -1;
        void *lib = dlopen("libgdiplus.so.0", RTLD_NOW | RTLD_GLOBAL);
        if (lib) {
            *(void **)&gdip.Startup = dlsym(lib, "GdiplusStartup");
            *(void **)&gdip.CreateBitmapFromScan0 = dlsym(lib, "GdipCreateBitmapFromScan0");
            *(void **)&gdip.BitmapSetPixel = dlsym(lib, "GdipBitmapSetPixel");
            *(void **)&gdip.CreateHICONFromBitmap = dlsym(lib, "GdipCreateHICONFromBitmap");
            *(void **)&gdip.DisposeImage = dlsym(lib, "GdipDisposeImage");
            if (gdip.Startup && gdip.CreateBitmapFromScan0 && gdip.BitmapSetPixel &&
                gdip.CreateHICONFromBitmap && gdip.DisposeImage) {
                ULONG_PTR token = 0;
                GdiplusStartupInput in = { 1, NULL, 0, 0 };
                if (gdip.Startup(&token, &in, NULL) == 0)
                    gdip_state = 1;
            }
        }
    }
    int ok = gdip_state == 1;
    pthread_mutex_unlock(&gdip_mu);
    return ok;
}

static HANDLE blank_icon(int size)
{
    if (!gdip_ready())
        return 0;
    void *bmp = NULL, *icon = NULL;
    if (gdip.CreateBitmapFromScan0(size, size, 0, PixelFormat32bppARGB, NULL, &bmp) != 0 || !bmp)
        return 0;
    for (int y = 0; y < size; y++)
        for (int x = 0; x < size; x++)
            gdip.BitmapSetPixel(bmp, x, y, 0xFFD3D3D3u);   /* opaque light grey */
    if (gdip.CreateHICONFromBitmap(bmp, &icon) != 0)
        icon = NULL;
    gdip.DisposeImage(bmp);
    return (HANDLE)icon;
}

/* ---- SHGetFileInfoW ---- */

API HANDLE SHGetFileInfoW(const WCHAR *wpath, DWORD attrs, SHFILEINFOW *psfi, UINT cb, UINT flags)
{
    if (!psfi || cb < sizeof(SHFILEINFOW))
        return 0;
    memset(psfi, 0, sizeof *psfi);
    char *path = utf16_to_utf8(wpath);
    if (!path)
        return 0;
    for (char *p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    size_t n = strlen(path);
    while (n > 1 && path[n - 1] == '/')
        path[--n] = 0;

    struct stat st;
    int is_dir;
    /* Mono reports Environment.SystemDirectory as "": it stands for Windows' system folder. */
    if (n == 0)
        is_dir = 1;
    else if (flags & SHGFI_USEFILEATTRIBUTES)
        is_dir = (attrs & FILE_ATTRIBUTE_DIRECTORY) != 0;
    else if (n > 0 && stat(path, &st) == 0)
        is_dir = S_ISDIR(st.st_mode);
    else {
        free(path);
        return 0;
    }

    const char *slash = strrchr(path, '/');
    const char *name = (slash && slash[1]) ? slash + 1 : path;
    copy_utf8_to_wbuf(psfi->szDisplayName, 260, name);

    if (flags & SHGFI_ICON)
        psfi->hIcon = blank_icon((flags & SHGFI_SMALLICON) ? 16 : 32);

    if (flags & SHGFI_TYPENAME) {
        const char *dot = strrchr(name, '.');
        char type[160];
        if (is_dir) {
            snprintf(type, sizeof type, "ファイル フォルダー");
        } else if (dot && dot != name && dot[1]) {
            char ext[64];
            size_t i;
            for (i = 0; dot[1 + i] && i < sizeof ext - 1; i++)
                ext[i] = (char)toupper((unsigned char)dot[1 + i]);
            ext[i] = 0;
            snprintf(type, sizeof type, "%s ファイル", ext);
        } else {
            snprintf(type, sizeof type, "ファイル");
        }
        copy_utf8_to_wbuf(psfi->szTypeName, 80, type);
    }

    if (flags & SHGFI_ATTRIBUTES)
        psfi->dwAttributes = SFGAO_FILESYSTEM | (is_dir ? SFGAO_FOLDER : 0);

    free(path);
    return 1;
}
