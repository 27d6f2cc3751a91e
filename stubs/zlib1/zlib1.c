/* Stand-in for zlib1.dll, the Windows zlib that Melbetro.RpgMaker's Zlib.cs calls; Mono loads it as
 * libzlib1.so. It takes the stream struct in the Windows layout (32-bit counters) that Zlib.cs
 * declares and hands the work to the system's zlib (libz.so.1, opened with dlopen so that its
 * functions and these, which bear the same names, stay apart). The real stream is kept in the
 * struct's first spare pointer. */
#include <dlfcn.h>
#include <stdlib.h>

typedef struct {             /* zlib's z_stream, as the system's zlib lays it out */
	unsigned char *next_in;
	unsigned int avail_in;
	unsigned long total_in;
	unsigned char *next_out;
	unsigned int avail_out;
	unsigned long total_out;
	char *msg;
	void *state, *zalloc, *zfree, *opaque;
	int data_type;
	unsigned long adler, reserved;
} z_stream;

typedef struct {             /* the same in Zlib.cs's (Windows) layout */
	unsigned char *next_in;
	unsigned int avail_in;
	unsigned int total_in;
	unsigned char *next_out;
	unsigned int avail_out;
	unsigned int total_out;
	z_stream *inner;
	void *other[7];
} win_stream;

#define Z_VERSION_ERROR (-6)
#define Z_MEM_ERROR (-4)

static void *zlib(const char *name) {
	static void *handle;
	if (handle == NULL)
		handle = dlopen("libz.so.1", RTLD_NOW | RTLD_LOCAL);
	return handle == NULL ? NULL : dlsym(handle, name);
}

static void to_inner(win_stream *s) {
	s->inner->next_in = s->next_in;
	s->inner->avail_in = s->avail_in;
	s->inner->next_out = s->next_out;
	s->inner->avail_out = s->avail_out;
}

static void from_inner(win_stream *s) {
	s->next_in = s->inner->next_in;
	s->avail_in = s->inner->avail_in;
	s->total_in = (unsigned int)s->inner->total_in;
	s->next_out = s->inner->next_out;
	s->avail_out = s->inner->avail_out;
	s->total_out = (unsigned int)s->inner->total_out;
}

int deflateInit_(win_stream *s, int level, const char *version, int stream_size) {
	int (*init)(z_stream *, int, const char *, int) = (int (*)(z_stream *, int, const char *, int))zlib("deflateInit_");
	const char *(*zlibVersion)(void) = (const char *(*)(void))zlib("zlibVersion");
	int status;
	(void)version;
	if (init == NULL || zlibVersion == NULL || stream_size != (int)sizeof(win_stream))
		return Z_VERSION_ERROR;
	s->inner = calloc(1, sizeof(z_stream));
	if (s->inner == NULL)
		return Z_MEM_ERROR;
	status = init(s->inner, level, zlibVersion(), (int)sizeof(z_stream));
	if (status != 0) {
		free(s->inner);
		s->inner = NULL;
	}
	return status;
}

int deflate(win_stream *s, int flush) {
	int (*run)(z_stream *, int) = (int (*)(z_stream *, int))zlib("deflate");
	int status;
	to_inner(s);
	status = run(s->inner, flush);
	from_inner(s);
	return status;
}

int deflateEnd(win_stream *s) {
	int (*end)(z_stream *) = (int (*)(z_stream *))zlib("deflateEnd");
	int status = end(s->inner);
	free(s->inner);
	s->inner = NULL;
	return status;
}
