/* Stand-in for the Windows HTML Help control (hhctrl.ocx) under Mono on Linux: HtmlHelpW hands the
   help file to the desktop's opener (xdg-open) and returns at once. Mono maps "hhctrl.ocx" here
   through the dllmap in hhctrl.dll.config; hhctrl.targets builds it beside the add-in. */
#include <stdint.h>
#include <sys/wait.h>
#include <unistd.h>

void *HtmlHelpW(void *caller, const uint16_t *file, unsigned int command, void *data)
{
    char path[4096];
    size_t n = 0;
    pid_t child;
    if (file == 0)
        return 0;
    /* UTF-16 to UTF-8; a Windows path's backslashes become slashes. */
    for (; *file && n < sizeof path - 4; file++) {
        uint32_t c = *file;
        if (c == '\\')
            c = '/';
        if (c < 0x80) {
            path[n++] = (char)c;
        } else if (c < 0x800) {
            path[n++] = (char)(0xC0 | c >> 6);
            path[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            path[n++] = (char)(0xE0 | c >> 12);
            path[n++] = (char)(0x80 | (c >> 6 & 0x3F));
            path[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    path[n] = 0;
    /* The opener runs in a grandchild, so nothing is left to reap. */
    child = fork();
    if (child == 0) {
        if (fork() == 0)
            execlp("xdg-open", "xdg-open", path, (char *)0);
        _exit(0);
    }
    if (child > 0)
        waitpid(child, 0, 0);
    return child > 0 ? (void *)1 : 0;
}
