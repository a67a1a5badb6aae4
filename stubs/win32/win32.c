/*
 * Stand-in for the Windows API (user32, gdi32, kernel32, ntdll) on machines without Windows.
 * Not Windows: a pretend desktop held in this library, used only by ConvenientLib's tests on Mono,
 * where ConvenientLib.dll.config maps user32.dll, gdi32.dll, kernel32.dll and ntdll.dll to it.
 * It exports the calls that ConvenientLib makes, with Windows' argument layouts and UTF-16 strings,
 * and a few Stub* functions with which a test sets up the desktop and reads back what was done to it.
 * The "other process" of OpenProcess and the *ProcessMemory calls is the calling process itself.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef uint16_t WCHAR;
typedef intptr_t HWND;
typedef struct { int32_t left, top, right, bottom; } RECT;

/* LVITEMW, as Windows lays it out */
typedef struct {
    uint32_t mask; int32_t iItem; int32_t iSubItem; uint32_t state; uint32_t stateMask;
    WCHAR *pszText; int32_t cchTextMax; int32_t iImage; intptr_t lParam;
    int32_t iIndent; int32_t iGroupId; uint32_t cColumns; uint32_t *puColumns; int32_t *piColFmt; int32_t iGroup;
} LVITEMW;

/* DEVMODEW, display variant */
typedef struct {
    WCHAR dmDeviceName[32];
    uint16_t dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra; uint32_t dmFields;
    int32_t dmPositionX, dmPositionY; uint32_t dmDisplayOrientation, dmDisplayFixedOutput;
    int16_t dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    WCHAR dmFormName[32];
    uint16_t dmLogPixels; uint32_t dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
    uint32_t dmICMMethod, dmICMIntent, dmMediaType, dmDitherType, dmReserved1, dmReserved2, dmPanningWidth, dmPanningHeight;
} DEVMODEW;

/* OSVERSIONINFOW */
typedef struct {
    uint32_t dwOSVersionInfoSize, dwMajorVersion, dwMinorVersion, dwBuildNumber, dwPlatformId;
    WCHAR szCSDVersion[128];
} OSVERSIONINFOW;

#define MAX_WINDOWS 16
#define MAX_ROWS 16
#define MAX_COLS 4
#define MAX_TEXT 320
#define MAX_EVENTS 64

typedef struct {
    int used, topmost, visible, rows;
    HWND parent;
    long z;
    WCHAR cls[MAX_TEXT], title[MAX_TEXT], text[MAX_TEXT];
    RECT rect;
    WCHAR cells[MAX_ROWS][MAX_COLS][MAX_TEXT];
    uint32_t state[MAX_ROWS];
    int posted;
    uint32_t postedMsg[MAX_EVENTS];
    intptr_t postedWParam[MAX_EVENTS];
} Window;

static Window windows[MAX_WINDOWS];
static long zCounter;
static int displayLogicalHeight, displayPhysical[2];
static uint32_t version[3];
static int mouseEvents;
static int openProcesses, remoteBlocks;
static uint32_t mouseFlags[MAX_EVENTS];

static Window *window(HWND h)
{
    return h > 0 && h <= MAX_WINDOWS && windows[h - 1].used ? &windows[h - 1] : NULL;
}

static void copy(WCHAR *dst, const WCHAR *src, int max)
{
    int i = 0;
    for (; src && src[i] && i < max - 1; i++)
        dst[i] = src[i];
    dst[i] = 0;
}

/* case-insensitive for ASCII letters, as FindWindow compares names */
static int same(const WCHAR *a, const WCHAR *b)
{
    for (;; a++, b++) {
        WCHAR x = *a >= 'a' && *a <= 'z' ? *a - 32 : *a, y = *b >= 'a' && *b <= 'z' ? *b - 32 : *b;
        if (x != y) return 0;
        if (!x) return 1;
    }
}

/* ---- user32 ---- */

HWND FindWindowExW(HWND parent, HWND after, const WCHAR *cls, const WCHAR *title)
{
    for (HWND h = after + 1; h <= MAX_WINDOWS; h++) {
        Window *w = window(h);
        if (w && w->parent == parent && (!cls || same(cls, w->cls)) && (!title || same(title, w->title)))
            return h;
    }
    return 0;
}

HWND FindWindowW(const WCHAR *cls, const WCHAR *title)
{
    return FindWindowExW(0, 0, cls, title);
}

int GetWindowRect(HWND h, RECT *rect)
{
    Window *w = window(h);
    if (!w) return 0;
    *rect = w->rect;
    return 1;
}

int ShowWindow(HWND h, int cmd)
{
    Window *w = window(h);
    if (!w) return 0;
    int was = w->visible;
    w->visible = cmd != 0;
    return was;
}

int SetWindowPos(HWND h, HWND after, int x, int y, int cx, int cy, uint32_t flags)
{
    Window *w = window(h);
    if (!w) return 0;
    /* ConvenientLib only changes the Z order: it always passes SWP_NOMOVE | SWP_NOSIZE */
    if (after == -1) w->topmost = 1;      /* HWND_TOPMOST */
    else if (after == -2) w->topmost = 0; /* HWND_NOTOPMOST */
    w->z = ++zCounter;
    if (flags & 0x0040) w->visible = 1;   /* SWP_SHOWWINDOW */
    return 1;
}

uint32_t GetWindowThreadProcessId(HWND h, uint32_t *pid)
{
    if (!window(h)) return 0;
    if (pid) *pid = (uint32_t)getpid();
    return (uint32_t)getpid();
}

intptr_t SendMessageW(HWND h, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
    Window *w = window(h);
    if (!w) return 0;
    switch (msg) {
    case 0x000C: /* WM_SETTEXT */
        copy(w->text, (const WCHAR *)lParam, MAX_TEXT);
        return 1;
    case 0x1004: /* LVM_GETITEMCOUNT */
        return w->rows;
    case 0x104B: { /* LVM_GETITEMW */
        LVITEMW *item = (LVITEMW *)lParam;
        if (item->iItem < 0 || item->iItem >= w->rows || item->iSubItem < 0 || item->iSubItem >= MAX_COLS) return 0;
        if ((item->mask & 0x0001) && item->pszText && item->cchTextMax > 0) /* LVIF_TEXT */
            copy(item->pszText, w->cells[item->iItem][item->iSubItem], item->cchTextMax);
        return 1;
    }
    case 0x102B: { /* LVM_SETITEMSTATE */
        LVITEMW *item = (LVITEMW *)lParam;
        for (int i = 0; i < w->rows; i++) {
            if (wParam == i || wParam == -1)
                w->state[i] = (w->state[i] & ~item->stateMask) | (item->state & item->stateMask);
            else if (item->stateMask & item->state & 0x0001) /* one item has the focus */
                w->state[i] &= ~0x0001u;
        }
        return 1;
    }
    case 0x102C: /* LVM_GETITEMSTATE */
        return wParam >= 0 && wParam < w->rows ? (intptr_t)(w->state[wParam] & (uint32_t)lParam) : 0;
    }
    return 0;
}

int PostMessageW(HWND h, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
    Window *w = window(h);
    if (!w || w->posted == MAX_EVENTS) return 0;
    w->postedMsg[w->posted] = msg;
    w->postedWParam[w->posted++] = wParam;
    return 1;
}

int EnumDisplaySettingsW(const WCHAR *device, uint32_t mode, DEVMODEW *dm)
{
    if (dm->dmSize != sizeof(DEVMODEW)) return 0;
    dm->dmPelsWidth = displayPhysical[0];
    dm->dmPelsHeight = displayPhysical[1];
    dm->dmFields = 0x00080000 | 0x00100000; /* DM_PELSWIDTH | DM_PELSHEIGHT */
    return 1;
}

void mouse_event(uint32_t flags, uint32_t dx, uint32_t dy, uint32_t data, uintptr_t extra)
{
    if (mouseEvents < MAX_EVENTS)
        mouseFlags[mouseEvents++] = flags;
}

/* ---- gdi32 ---- */

int GetDeviceCaps(intptr_t hdc, int index)
{
    switch (index) {
    case 10: return displayLogicalHeight; /* VERTRES */
    case 117: return displayPhysical[1]; /* DESKTOPVERTRES */
    }
    return 0;
}

/* ---- kernel32 ---- */

intptr_t OpenProcess(uint32_t access, int inherit, uint32_t pid)
{
    if (pid != (uint32_t)getpid()) return 0;
    openProcesses++;
    return (intptr_t)pid;
}

int CloseHandle(intptr_t handle)
{
    if (handle != getpid() || !openProcesses) return 0;
    openProcesses--;
    return 1;
}

void *VirtualAllocEx(intptr_t process, void *address, size_t size, uint32_t type, uint32_t protect)
{
    if (process != getpid()) return NULL;
    remoteBlocks++;
    return calloc(1, size);
}

int VirtualFreeEx(intptr_t process, void *address, size_t size, uint32_t type)
{
    if (process != getpid() || !(type & 0x8000) || size) return 0;
    free(address);
    remoteBlocks--;
    return 1;
}

int WriteProcessMemory(intptr_t process, void *base, const void *buffer, size_t size, size_t *written)
{
    if (process != getpid()) return 0;
    memcpy(base, buffer, size);
    if (written) *written = size;
    return 1;
}

int ReadProcessMemory(intptr_t process, const void *base, void *buffer, size_t size, size_t *read)
{
    if (process != getpid()) return 0;
    memcpy(buffer, base, size);
    if (read) *read = size;
    return 1;
}

/* ---- ntdll ---- */

int32_t RtlGetVersion(OSVERSIONINFOW *info)
{
    if (info->dwOSVersionInfoSize < sizeof(OSVERSIONINFOW)) return (int32_t)0xC000000D; /* STATUS_INVALID_PARAMETER */
    info->dwMajorVersion = version[0];
    info->dwMinorVersion = version[1];
    info->dwBuildNumber = version[2];
    info->dwPlatformId = 2; /* VER_PLATFORM_WIN32_NT */
    info->szCSDVersion[0] = 0;
    return 0;
}

/* ---- setting up the pretend desktop, and reading it back ---- */

void StubReset(void)
{
    memset(windows, 0, sizeof(windows));
    mouseEvents = openProcesses = remoteBlocks = 0;
}

HWND StubCreateWindow(HWND parent, const WCHAR *cls, const WCHAR *title, int left, int top, int right, int bottom)
{
    for (int i = 0; i < MAX_WINDOWS; i++) {
        Window *w = &windows[i];
        if (w->used) continue;
        w->used = 1;
        w->parent = parent;
        copy(w->cls, cls, MAX_TEXT);
        copy(w->title, title, MAX_TEXT);
        copy(w->text, title, MAX_TEXT);
        w->rect = (RECT){ left, top, right, bottom };
        w->visible = 1;
        w->z = ++zCounter;
        return i + 1;
    }
    return 0;
}

void StubSetListItem(HWND h, int row, int column, const WCHAR *text)
{
    Window *w = window(h);
    if (!w || row < 0 || row >= MAX_ROWS || column < 0 || column >= MAX_COLS) return;
    copy(w->cells[row][column], text, MAX_TEXT);
    if (row >= w->rows) w->rows = row + 1;
}

void StubSetDisplay(int logicalHeight, int physicalWidth, int physicalHeight)
{
    displayLogicalHeight = logicalHeight;
    displayPhysical[0] = physicalWidth;
    displayPhysical[1] = physicalHeight;
}

void StubSetVersion(uint32_t major, uint32_t minor, uint32_t build)
{
    version[0] = major;
    version[1] = minor;
    version[2] = build;
}

const WCHAR *StubGetText(HWND h)
{
    Window *w = window(h);
    return w ? w->text : NULL;
}

uint32_t StubGetItemState(HWND h, int row)
{
    Window *w = window(h);
    return w && row >= 0 && row < w->rows ? w->state[row] : 0;
}

int StubIsTopMost(HWND h)
{
    Window *w = window(h);
    return w && w->topmost;
}

/* the top-level window in front: top-most ones first, then the one placed last */
HWND StubFrontWindow(void)
{
    HWND front = 0;
    for (HWND h = 1; h <= MAX_WINDOWS; h++) {
        Window *w = window(h), *f = window(front);
        if (w && !w->parent && w->visible
            && (!f || w->topmost > f->topmost || (w->topmost == f->topmost && w->z > f->z)))
            front = h;
    }
    return front;
}

/* the message and wParam of the index-th posted message; 0 when there is none */
int StubGetPosted(HWND h, int index, uint32_t *msg, intptr_t *wParam)
{
    Window *w = window(h);
    if (!w || index < 0 || index >= w->posted) return 0;
    *msg = w->postedMsg[index];
    *wParam = w->postedWParam[index];
    return 1;
}

int StubGetMouseEvents(uint32_t *flags, int max)
{
    for (int i = 0; i < mouseEvents && i < max; i++)
        flags[i] = mouseFlags[i];
    return mouseEvents;
}

/* process handles not closed and other-process blocks not freed; the count of handles is returned */
int StubGetOpen(int *blocks)
{
    *blocks = remoteBlocks;
    return openProcesses;
}
