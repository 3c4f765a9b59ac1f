/*
 * Stand-in for the modem lines of a real serial port (LD_PRELOAD shim).
 *
 * Mono's SerialPort sets and reads the modem lines (DTR, RTS, CTS...) with the ioctls TIOCMGET,
 * TIOCMSET, TIOCMBIS and TIOCMBIC. A Linux pseudo-terminal has no modem lines and answers them
 * with ENOTTY ("Inappropriate ioctl for device"), so SerialPort.Open() fails on a pty. For a
 * baud rate without a termios constant (76800, 500000) Mono reads and writes the divisor with
 * TIOCGSERIAL/TIOCSSERIAL, which a pty refuses too. This shim passes every ioctl to the C library;
 * only when one of those fails with ENOTTY or EINVAL it keeps the line bits per file descriptor
 * itself (a pty has no baud rate to set) and reports success.
 *
 * Use: LD_PRELOAD=/path/to/libptyshim.so mono Program.exe   (port name = the pty path)
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

#define MAX_FD 1024

static int lines[MAX_FD];

static int modem_request(unsigned long request)
{
	return request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC
		|| request == TIOCGSERIAL || request == TIOCSSERIAL;
}

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int r;
	int saved;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);

	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

	r = real_ioctl(fd, request, arg);
	if (r != -1 || !modem_request(request) || fd < 0 || fd >= MAX_FD || arg == 0)
		return r;
	saved = errno;
	if (saved != ENOTTY && saved != EINVAL)
		return r;

	switch (request) {
	case TIOCMGET:
		*(int *)arg = lines[fd];
		break;
	case TIOCMSET:
		lines[fd] = *(int *)arg;
		break;
	case TIOCMBIS:
		lines[fd] |= *(int *)arg;
		break;
	case TIOCMBIC:
		lines[fd] &= ~*(int *)arg;
		break;
	}
	errno = 0;
	return 0;
}
