/*
 * Stand-in for Windows' user32.dll, which does not exist under Mono. It is built into
 * libuser32.so beside RpaRobotSimulator.exe, where Mono finds it for [DllImport("user32.dll")].
 * Each function the program declares answers as a plain stand-in: there are no native windows
 * here to scroll, move or bring forward, so nothing is done and success or "nothing found" is
 * reported.
 */
#include <stdint.h>

typedef int (*EnumThreadWndProc)(void *hWnd, intptr_t lParam);

/* MainForm: the log's scroll position. */
int GetScrollPos(int hWnd, int nBar) { return 0; }
int SetScrollPos(void *hWnd, int nBar, int nPos, int bRedraw) { return 0; }
int PostMessageA(void *hWnd, int msg, int wParam, int lParam) { return 1; }
int SetForegroundWindow(void *hWnd) { return 1; }

/* Settings: dragging the borderless forms by their body. */
int ReleaseCapture(void) { return 1; }
int SendMessage(void *hWnd, int msg, int wParam, int lParam) { return 0; }

/* CenterWinDialog: no native message box windows exist, so none is found or moved. */
int EnumThreadWindows(int threadId, EnumThreadWndProc callback, intptr_t lParam) { return 1; }
int GetClassNameW(void *hWnd, uint16_t *className, int maxCount)
{
    if (maxCount > 0)
        className[0] = 0;
    return 0;
}
int GetWindowRect(void *hWnd, void *rect) { return 0; }
int MoveWindow(void *hWnd, int x, int y, int width, int height, int repaint) { return 0; }
