/* LD_PRELOAD shim so Mono 6.8's SerialPort can open pseudo-ttys (e.g. socat pty pairs).
 * Mono's SerialPortStream ctor always calls set_signal(DTR/RTS) -> ioctl(TIOCMGET/TIOCMSET);
 * on a pty Linux returns ENOTTY, so SerialPort.Open() throws
 * "IOException: Inappropriate ioctl for device".
 * Here the modem-control ioctls that fail with ENOTTY are faked: a per-fd modem-line word is
 * kept so DtrEnable/RtsEnable round-trip; CTS/DSR/CD read as asserted. Other ioctls untouched.
 * Part of the stubs (stand-ins) of this repository, not of the program.
 * Build (from the repository root; the .so is git-ignored):
 *        gcc -shared -fPIC -O2 -o stubs/libptyshim.so stubs/ptyshim.c -ldl
 * Use:   LD_PRELOAD=$PWD/stubs/libptyshim.so mono App.exe (stubs/run-viewer.sh does so) */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

#define MAXFD 1024
static int lines[MAXFD];

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int r, *p, base;
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    va_start(ap, req);
    arg = va_arg(ap, void *);
    va_end(ap);
    r = real_ioctl(fd, req, arg);
    if (r != -1 || errno != ENOTTY || fd < 0 || fd >= MAXFD)
        return r;
    p = (int *)arg;
    base = TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
    switch (req) {
    case TIOCMGET: if (p) *p = lines[fd] | base; return 0;
    case TIOCMSET: if (p) lines[fd] = *p & (TIOCM_DTR | TIOCM_RTS); return 0;
    case TIOCMBIS: if (p) lines[fd] |= *p & (TIOCM_DTR | TIOCM_RTS); return 0;
    case TIOCMBIC: if (p) lines[fd] &= ~*p; return 0;
    }
    errno = ENOTTY;
    return r;
}
