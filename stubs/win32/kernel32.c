/*
 * Stand-in for Windows (not project logic): the few kernel32 functions the program
 * declares (reached through a dllmap of kernel32.dll to libkernel32.so).
 */
#include "win32.h"

API DWORD GetCurrentThreadId(void)
{
    return current_tid();
}

API void Sleep(DWORD ms)
{
    sleep_ms(ms);
}

/* Every module name answers the same fake, non-zero module handle. */
API HANDLE GetModuleHandleW(const WCHAR *name)
{
    (void)name;
    return (HANDLE)0x00400000;
}
