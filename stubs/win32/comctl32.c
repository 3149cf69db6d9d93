/*
 * Stand-in for Windows (not project logic): comctl32 drag images. Nothing is drawn;
 * every call succeeds.
 */
#include "win32.h"

API BOOL ImageList_BeginDrag(HANDLE himl, int32_t i, int32_t dx, int32_t dy)
{
    (void)himl; (void)i; (void)dx; (void)dy;
    return 1;
}

API void ImageList_EndDrag(void)
{
}

API BOOL ImageList_DragEnter(HWND lock, int32_t x, int32_t y)
{
    (void)lock; (void)x; (void)y;
    return 1;
}

API BOOL ImageList_DragLeave(HWND lock)
{
    (void)lock;
    return 1;
}

API BOOL ImageList_DragMove(int32_t x, int32_t y)
{
    (void)x; (void)y;
    return 1;
}
