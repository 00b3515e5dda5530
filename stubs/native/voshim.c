/* Stand-in for USER32/GDI32 on Mono: libvoshim.so exports the Win32 entry points that the project's own
   [DllImport]s name (each assembly's .config maps i:USER32 and i:GDI32 here with <dllmap>) and forwards every
   call to the managed function that VOWin32APILibrary.NativeShim registers with voshim_register. */

enum { INFLATERECT, FILLRECT, GETTEXTEXTENTPOINTA, GETTEXTEXTENTPOINT32A, EXTTEXTOUTA, DRAWTEXTA, CLIENTTOSCREEN,
       GETFOCUS, SENDMESSAGEA, COUNT };

static void *volatile fn[COUNT];

void voshim_register(int index, void *f)
{
    if (index >= 0 && index < COUNT) fn[index] = f;
}

/* An unregistered function fails as Win32 does (0 / NULL). */
#define CALL(i, type, args) (fn[i] ? ((type)fn[i]) args : 0)

/* RECT* is int[4] (left, top, right, bottom), POINT* and SIZE* are int[2]; BOOL is int. */
int InflateRect(int *rc, int dx, int dy)
{ return CALL(INFLATERECT, int (*)(int *, int, int), (rc, dx, dy)); }

int FillRect(void *hdc, int *rc, void *hbr)
{ return CALL(FILLRECT, int (*)(void *, int *, void *), (hdc, rc, hbr)); }

int GetTextExtentPointA(void *hdc, const char *s, int n, int *size)
{ return CALL(GETTEXTEXTENTPOINTA, int (*)(void *, const char *, int, int *), (hdc, s, n, size)); }

int GetTextExtentPoint32A(void *hdc, const char *s, int n, int *size)
{ return CALL(GETTEXTEXTENTPOINT32A, int (*)(void *, const char *, int, int *), (hdc, s, n, size)); }

int ExtTextOutA(void *hdc, int x, int y, unsigned options, int *rc, const char *s, unsigned n, int *dx)
{ return CALL(EXTTEXTOUTA, int (*)(void *, int, int, unsigned, int *, const char *, unsigned, int *), (hdc, x, y, options, rc, s, n, dx)); }

int DrawTextA(void *hdc, const char *s, int n, int *rc, unsigned format)
{ return CALL(DRAWTEXTA, int (*)(void *, const char *, int, int *, unsigned), (hdc, s, n, rc, format)); }

int ClientToScreen(void *hwnd, int *pt)
{ return CALL(CLIENTTOSCREEN, int (*)(void *, int *), (hwnd, pt)); }

void *GetFocus(void)
{ return CALL(GETFOCUS, void *(*)(void), ()); }

int SendMessageA(void *hwnd, unsigned msg, unsigned wParam, int lParam)
{ return CALL(SENDMESSAGEA, int (*)(void *, unsigned, unsigned, int), (hwnd, msg, wParam, lParam)); }
