/*
 * win32.c - a stand-in for the Windows user32/gdi32 functions that WindowStyles calls
 * (SendMessage, GetDC, ReleaseDC, Rectangle), for running under Mono on Linux, where there is
 * no user32.dll or gdi32.dll. WindowStyles.dll.config maps both names to this library.
 * On Windows the real system libraries are the host; nothing here is built there.
 *
 * Each function hands the work to Mono's own System.Windows.Forms through Mono's embedding
 * API. The process is /usr/bin/mono, which exports those symbols, so this library links no
 * libmono: they stay undefined and resolve at load time.
 *
 * Build: gcc -shared -fPIC $(pkg-config --cflags mono-2) -o libwin32.so win32.c
 */
#include <stdint.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>
#include <mono/metadata/image.h>
#include <mono/metadata/object.h>

/* Finds a method of an already loaded assembly, or NULL. */
static MonoMethod *find_method(const char *assembly, const char *ns, const char *klass,
	const char *method, int nargs)
{
	MonoAssemblyName *name = mono_assembly_name_new(assembly);
	MonoAssembly *a = name ? mono_assembly_loaded(name) : NULL;
	MonoClass *c;

	/* The name struct itself is left: each lookup runs once, its result is cached. */
	if (name)
		mono_assembly_name_free(name);
	if (!a)
		return NULL;
	c = mono_class_from_name(mono_assembly_get_image(a), ns, klass);
	return c ? mono_class_get_method_from_name(c, method, nargs) : NULL;
}

/* Calls a static method; 0 if it is missing or threw. A value-type result comes back boxed. */
static int call(MonoMethod *m, void **args, MonoObject **result)
{
	MonoObject *exc = NULL, *r;

	if (!m)
		return 0;
	r = mono_runtime_invoke(m, NULL, args, &exc);
	if (result)
		*result = r;
	return exc == NULL;
}

#define SWF "System.Windows.Forms"

/* Whether the screen point packed in lParam lies in the window's client area. */
static int in_client(void *hWnd, uint32_t lParam)
{
	static MonoMethod *to_client, *pos;
	int x = (int16_t)(lParam & 0xFFFF), y = (int16_t)(lParam >> 16);
	int wx, wy, w, h, cw, ch;
	MonoBoolean top = 1;
	void *a[3] = { &hWnd, &x, &y };
	void *b[8] = { &hWnd, &top, &wx, &wy, &w, &h, &cw, &ch };

	if (!to_client)
		to_client = find_method(SWF, SWF, "XplatUI", "ScreenToClient", 3);
	if (!pos)
		pos = find_method(SWF, SWF, "XplatUI", "GetWindowPos", 8);
	return call(to_client, a, NULL) && call(pos, b, NULL)
		&& x >= 0 && y >= 0 && x < cw && y < ch;
}

/* XplatUI.SendMessage(IntPtr hwnd, Msg message, IntPtr wParam, IntPtr lParam) -> IntPtr,
 * Mono's own internal message dispatch. Msg is an int-sized enum. */
uint32_t SendMessage(void *hWnd, int msg, uint32_t wParam, uint32_t lParam)
{
	static MonoMethod *send;
	intptr_t w = wParam;
	intptr_t l = (int32_t)lParam;	/* lParam packs signed screen coordinates */
	void *args[4] = { &hWnd, &msg, &w, &l };
	MonoObject *r;
	uint32_t res;

	if (!send)
		send = find_method(SWF, SWF, "XplatUI", "SendMessage", 4);
	if (!call(send, args, &r) || !r)
		return 0;
	res = (uint32_t)*(intptr_t *)mono_object_unbox(r);
	/* Mono answers WM_NCHITTEST in the client area with HTNOWHERE (0); Windows with HTCLIENT (1). */
	if (msg == 0x0084 && res == 0 && in_client(hWnd, lParam))
		res = 1;
	return res;
}

/* Callers only ask for the screen (hWnd = 0); any non-zero value serves as its DC. */
void *GetDC(void *hWnd)
{
	(void)hWnd;
	return (void *)1;
}

int ReleaseDC(void *hWnd, void *hdc)
{
	(void)hWnd;
	(void)hdc;
	return 1;
}

/* Draws the frame of the rectangle in screen coordinates with
 * ControlPaint.DrawReversibleFrame(Rectangle, Color, FrameStyle). The frame is reversible:
 * drawing the same rectangle again erases it. */
int Rectangle(void *hdc, int left, int top, int right, int bottom)
{
	static MonoMethod *from_ltrb, *black, *frame;
	void *ltrb[4] = { &left, &top, &right, &bottom };
	int style = 1;	/* FrameStyle.Thick */
	MonoObject *rect, *color;
	void *args[3];

	(void)hdc;
	if (!from_ltrb)
		from_ltrb = find_method("System.Drawing", "System.Drawing", "Rectangle", "FromLTRB", 4);
	if (!black)
		black = find_method("System.Drawing", "System.Drawing", "Color", "get_Black", 0);
	if (!frame)
		frame = find_method(SWF, SWF, "ControlPaint", "DrawReversibleFrame", 3);
	if (!call(from_ltrb, ltrb, &rect) || !call(black, NULL, &color))
		return 0;
	args[0] = mono_object_unbox(rect);
	args[1] = mono_object_unbox(color);
	args[2] = &style;
	return call(frame, args, NULL);
}
