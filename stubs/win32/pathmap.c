/*
 * Stand-in for Windows path handling (stubs/, not project logic).
 * Windows accepts '\' as a path separator everywhere. Under Mono, MONO_IOMAP=all maps it for
 * managed file access only; native libraries such as libgdiplus (new Bitmap(path), Image.Save)
 * open files themselves. Preloaded with LD_PRELOAD, this makes fopen/open read '\' as '/', and
 * falls back to the path as given when that does not exist.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char *mapped(const char *path)
{
	if (path == NULL || strchr(path, '\\') == NULL)
		return NULL;
	char *p = strdup(path);
	for (char *c = p; p && *c; c++)
		if (*c == '\\')
			*c = '/';
	return p;
}

FILE *fopen(const char *path, const char *mode)
{
	static FILE *(*real)(const char *, const char *);
	if (!real)
		real = (FILE *(*)(const char *, const char *))dlsym(RTLD_NEXT, "fopen");
	char *m = mapped(path);
	FILE *f = NULL;
	if (m != NULL) {
		f = real(m, mode);
		free(m);
	}
	if (f == NULL && (m == NULL || errno == ENOENT))
		f = real(path, mode);
	return f;
}

FILE *fopen64(const char *path, const char *mode)
{
	return fopen(path, mode);
}

int open(const char *path, int flags, ...)
{
	static int (*real)(const char *, int, ...);
	mode_t mode = 0;
	if (flags & (O_CREAT | O_TMPFILE)) {
		va_list ap;
		va_start(ap, flags);
		mode = va_arg(ap, mode_t);
		va_end(ap);
	}
	if (!real)
		real = (int (*)(const char *, int, ...))dlsym(RTLD_NEXT, "open");
	char *m = mapped(path);
	int fd = -1;
	if (m != NULL) {
		fd = real(m, flags, mode);
		free(m);
	}
	if (fd < 0 && (m == NULL || errno == ENOENT))
		fd = real(path, flags, mode);
	return fd;
}
