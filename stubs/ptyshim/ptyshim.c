/* Stand-in for a real serial port: an LD_PRELOAD shim that lets Mono's SerialPort use a
 * pseudo-terminal (made by socat). A pty has no modem lines, so the modem-control and
 * serial-info ioctls fail with ENOTTY/EINVAL; on a tty this shim answers them with success
 * (TIOCMGET reports DSR|CTS|CD, TIOCGSERIAL a zeroed struct). Every other call passes through.
 * Build: gcc -shared -fPIC -o libptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <linux/serial.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int result, saved;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result != -1 || (errno != ENOTTY && errno != EINVAL))
        return result;
    if (request != TIOCMGET && request != TIOCMSET && request != TIOCMBIS && request != TIOCMBIC
        && request != TIOCGSERIAL && request != TIOCSSERIAL)
        return result;
    saved = errno;
    if (!isatty(fd)) {
        errno = saved;
        return result;
    }
    if (request == TIOCMGET && arg)
        *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
    else if (request == TIOCGSERIAL && arg)
        memset(arg, 0, sizeof(struct serial_struct));
    return 0;
}
