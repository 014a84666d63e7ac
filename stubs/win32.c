/* Stand-in for the parts of user32.dll and gdi32.dll that the forms call, for running under
   Mono on Linux. It is built into both libuser32.so and libgdi32.so. It moves, captures and
   layers no window: each call only keeps the state that its callers hand back to it (device
   contexts and what is selected into them, the last message sent) and reports success. */
#include <stdlib.h>

typedef struct { void *selected; } dc_t;

static void *last_hwnd;
static int last_msg, last_wparam;

int ReleaseCapture(void) { return 1; }

long SendMessage(void *hwnd, int msg, int wparam, int lparam)
{
	last_hwnd = hwnd;
	last_msg = msg;
	last_wparam = wparam;
	return 0;
}

/* Lets a test see what SendMessage was last handed. */
void StubLastMessage(void **hwnd, int *msg, int *wparam)
{
	*hwnd = last_hwnd;
	*msg = last_msg;
	*wparam = last_wparam;
}

int EnumDisplaySettings(const char *device, int mode, void *devmode) { return 1; }

void *GetDC(void *hwnd) { return calloc(1, sizeof(dc_t)); }

int ReleaseDC(void *hwnd, void *dc) { free(dc); return 1; }

void *CreateCompatibleDC(void *dc) { return calloc(1, sizeof(dc_t)); }

int DeleteDC(void *dc) { free(dc); return 1; }

void *SelectObject(void *dc, void *object)
{
	void *previous = ((dc_t *)dc)->selected;
	((dc_t *)dc)->selected = object;
	return previous;
}

int DeleteObject(void *object) { return 1; }

int UpdateLayeredWindow(void *hwnd, void *dst, void *pt, void *size, void *src, void *srcpt, int key, void *blend, int flags) { return 1; }
