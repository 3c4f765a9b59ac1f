/*
 * Stand-in for the parity setting of a real serial port (LD_PRELOAD shim, used together with
 * stubs/PtyShim/libptyshim.so).
 *
 * The CT1 main board line runs at 19200 8E1 (028 DeviceControl_Dev_Init.PortSetting). A Linux
 * pseudo-terminal has no parity: its driver clears PARENB, and the C library's tcsetattr then
 * reports EINVAL because the flag did not stick, so Mono's SerialPort.Open() fails on a pty once
 * Even/Odd parity is asked for. This shim passes tcsetattr to the C library; only when that fails
 * with EINVAL on a pty (/dev/pts/N) it reports success (the pty carries the bytes all the same).
 *
 * Use: LD_PRELOAD="/path/to/libptyshim.so /path/to/libptyparity.so" mono Program.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdio.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

int tcsetattr(int fd, int action, const struct termios *t)
{
	static int (*real_tcsetattr)(int, int, const struct termios *);
	char path[64];
	char target[64];
	ssize_t n;
	int r;

	if (!real_tcsetattr)
		real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");

	r = real_tcsetattr(fd, action, t);
	if (r == 0 || errno != EINVAL)
		return r;
	snprintf(path, sizeof path, "/proc/self/fd/%d", fd);
	n = readlink(path, target, sizeof target - 1);
	if (n <= 0)
		return r;
	target[n] = 0;
	if (strncmp(target, "/dev/pts/", 9) != 0)
		return r;
	errno = 0;
	return 0;
}
