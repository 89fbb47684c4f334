/* Stand-in for user32.dll on Linux: the window calls SyraVioClientForSteel makes. There is no
   Windows window manager here, so no top-level window is listed and window changes are dropped. */
#include <stdint.h>

typedef void *HWND;
typedef int (*WNDENUMPROC)(HWND hwnd, unsigned int lParam);

int EnumWindows(WNDENUMPROC proc, unsigned int lParam) { return 1; }
HWND GetParent(HWND hWnd) { return 0; }
unsigned int GetWindowThreadProcessId(HWND hWnd, unsigned int *pid) { return 0; }
int IsWindow(HWND hWnd) { return 0; }
HWND SetParent(HWND child, HWND parent) { return 0; }
intptr_t GetWindowLong(HWND hWnd, int index) { return 0; }
intptr_t SetWindowLong(HWND hWnd, int index, intptr_t value) { return 0; }
intptr_t GetWindowLongPtr(HWND hWnd, int index) { return 0; }
intptr_t SetWindowLongPtr(HWND hWnd, int index, intptr_t value) { return 0; }
intptr_t CallWindowProc(void *proc, HWND hWnd, int msg, intptr_t wparam, intptr_t lparam) { return 0; }
int ShowWindow(HWND hWnd, unsigned int cmd) { return 0; }
void SwitchToThisWindow(HWND hWnd, int altTab) { }
