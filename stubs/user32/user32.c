/* Stand-in for Windows' desktop (user32.dll), built into libuser32.so for Mono: there is no
   desktop here, so no window is ever found, and the screen saver setting is written as a line. */
#include <stdio.h>

#define SPI_SETSCREENSAVEACTIVE 0x0011

int SystemParametersInfo(unsigned action, unsigned param, void *pv, unsigned winini)
{
    if (action != SPI_SETSCREENSAVEACTIVE)
        return 0;
    printf("user32: screen saver turned %s\n", param ? "on" : "off");
    fflush(stdout);
    return 1;
}

void *FindWindow(void *cls, const char *title) { return 0; }
void *FindWindowEx(void *parent, void *after, const char *cls, const char *title) { return 0; }
void *GetWindow(void *wnd, unsigned cmd) { return 0; }
void *EnumChildWindows(void *parent, int (*proc)(void *, int), int param) { return 0; }
int SendMessage(void *wnd, unsigned msg, int wparam, int lparam) { return 0; }

int GetClassName(void *wnd, char *text, int count)
{
    if (count > 0)
        text[0] = 0;
    return 0;
}

int GetWindowText(void *wnd, char *text, int count)
{
    return GetClassName(wnd, text, count);
}
