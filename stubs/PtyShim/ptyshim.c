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
 * Mono opens the port non-blocking, polls it and then reads; when two threads read the same port,
 * one of them can find the bytes gone and Mono throws "Resource temporarily unavailable". A Windows
 * port waits for the next bytes instead, up to the read timeout: on a port that Mono opened (one
 * that got the modem ioctls) read() does so here, for up to 1000 ms (SerialPort2's ReadTimeout).
 *
 * Use: LD_PRELOAD=/path/to/libptyshim.so mono Program.exe   (port name = the pty path)
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <poll.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <time.h>
#include <unistd.h>

#define MAX_FD 1024

static int lines[MAX_FD];
static char serial[MAX_FD];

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
	if (modem_request(request) && fd >= 0 && fd < MAX_FD)
		serial[fd] = 1;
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

ssize_t read(int fd, void *buf, size_t count)
{
	static ssize_t (*real_read)(int, void *, size_t);
	struct pollfd p;
	struct timespec now, end;
	long ms;
	ssize_t r;

	if (!real_read)
		real_read = (ssize_t (*)(int, void *, size_t))dlsym(RTLD_NEXT, "read");

	r = real_read(fd, buf, count);
	if (r != -1 || errno != EAGAIN || fd < 0 || fd >= MAX_FD || !serial[fd])
		return r;
	p.fd = fd;
	p.events = POLLIN;
	clock_gettime(CLOCK_MONOTONIC, &end);
	end.tv_sec += 1;
	while (r == -1 && errno == EAGAIN) {
		clock_gettime(CLOCK_MONOTONIC, &now);
		ms = (end.tv_sec - now.tv_sec) * 1000 + (end.tv_nsec - now.tv_nsec) / 1000000;
		if (ms <= 0 || poll(&p, 1, ms) != 1) {
			errno = EAGAIN;
			return -1;
		}
		r = real_read(fd, buf, count);
	}
	return r;
}
