/*
 * Stand-in for the Windows CE system DLLs that the CE code calls through DllImport:
 * coredll.dll (all spellings), SerialCE/SerialXP (SerialTools VPort/Error), SysInfoLib.dll,
 * SPILib.dll, T20Support2.dll and oleaut32 SysFreeString. Mono maps these names to this library
 * with a dllmap (Peldetix.Library.CE.dll.config, <exe>.config).
 *
 * There is no Windows CE here, so the entry points return neutral results: FindWindow finds
 * nothing, SipShowIM succeeds, window calls do nothing, events and message queues are made and
 * never signalled by the system (an event keeps the state its creator gives it), the registry
 * has no keys, processes cannot be started, the clock is read but never set, the board and SPI
 * libraries report no hardware.
 *
 * Files and devices are real: CreateFile opens a path (backslashes become slashes); a CE device
 * name such as "COM1:" or "DIO1:" opens the file of that name without the colon in the folder
 * $CE_DEVDIR (default: the current folder), e.g. a symlink COM1 -> /dev/pts/3 made by socat, or
 * a 3-byte file DIO1 for the digital I/O driver. A terminal is set to raw mode; SetCommState sets
 * its baud rate, parity, data and stop bits, and ReadFile honours the COMMTIMEOUTS.
 *
 * Errors are kept per thread for GetLastError and also left in errno, which Mono reads for
 * SetLastError=true imports.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

typedef int32_t BOOL;
typedef uint32_t DWORD;
typedef intptr_t HANDLE;

#define TRUE 1
#define FALSE 0
#define INVALID_HANDLE_VALUE ((HANDLE)-1)
#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT 0x102
#define WAIT_FAILED 0xFFFFFFFF
#define INFINITE 0xFFFFFFFF

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_SUPPORTED 50
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_INVALID_WINDOW_HANDLE 1400
#define ERROR_TIMEOUT 1460

static __thread DWORD last_error;

static void set_error(DWORD e)
{
	last_error = e;
	errno = (int)e;
}

static DWORD win_error_from_errno(int e)
{
	switch (e) {
	case ENOENT: case ENOTDIR: return ERROR_FILE_NOT_FOUND;
	case EACCES: case EPERM: case EBUSY: return ERROR_ACCESS_DENIED;
	case EBADF: return ERROR_INVALID_HANDLE;
	default: return ERROR_INVALID_PARAMETER;
	}
}

/* Strings come as UTF-8 (CharSet.Ansi/Auto on Mono) or UTF-16 (CharSet.Unicode). A UTF-16 text
 * of ASCII characters has a zero second byte; such a text is narrowed to ASCII. */
static void decode_str(const void *p, char *out, size_t n)
{
	const unsigned char *s = (const unsigned char *)p;
	size_t i = 0;
	if (!p || n == 0) { if (n) out[0] = 0; return; }
	if (s[0] != 0 && s[1] == 0) {
		const uint16_t *w = (const uint16_t *)p;
		for (; w[i] && i + 1 < n; i++) out[i] = (char)(w[i] < 128 ? w[i] : '?');
	} else {
		for (; s[i] && i + 1 < n; i++) out[i] = (char)s[i];
	}
	out[i] = 0;
}

/* ------------------------------------------------------------------ handles */

enum kind { K_FREE, K_FILE, K_EVENT, K_QUEUE, K_NOTIFY };

typedef struct {
	int kind;
	int fd;
	int is_tty;
	DWORD timeouts[5];      /* COMMTIMEOUTS */
	unsigned char dcb[28];  /* last DCB set */
	int has_dcb;
	int manual_reset;
	int signalled;
	char name[128];
} handle_t;

#define MAX_HANDLES 256
#define HANDLE_BASE 0x100
static handle_t handles[MAX_HANDLES];
static pthread_mutex_t hlock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t hcond = PTHREAD_COND_INITIALIZER;

static HANDLE new_handle(int kind)
{
	int i;
	pthread_mutex_lock(&hlock);
	for (i = 0; i < MAX_HANDLES; i++) {
		if (handles[i].kind == K_FREE) {
			memset(&handles[i], 0, sizeof(handles[i]));
			handles[i].kind = kind;
			handles[i].fd = -1;
			pthread_mutex_unlock(&hlock);
			return (HANDLE)(HANDLE_BASE + i);
		}
	}
	pthread_mutex_unlock(&hlock);
	return 0;
}

static handle_t *get_handle(HANDLE h)
{
	/* Handles pass through int as well as IntPtr parameters: only the low 32 bits count. */
	intptr_t i = (intptr_t)(int32_t)h - HANDLE_BASE;
	if (i < 0 || i >= MAX_HANDLES || handles[i].kind == K_FREE)
		return NULL;
	return &handles[i];
}

BOOL CloseHandle(HANDLE h)
{
	handle_t *p = get_handle(h);
	if (!p) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	pthread_mutex_lock(&hlock);
	if (p->fd >= 0) close(p->fd);
	p->kind = K_FREE;
	pthread_cond_broadcast(&hcond);
	pthread_mutex_unlock(&hlock);
	return TRUE;
}

DWORD GetLastError(void) { return last_error; }

/* ------------------------------------------------------------------ files and devices */

static void map_path(const void *name, char *path, size_t n)
{
	char buf[1024];
	size_t len, i;
	decode_str(name, buf, sizeof(buf));
	if (strncmp(buf, "\\\\.\\", 4) == 0)
		memmove(buf, buf + 4, strlen(buf + 4) + 1);
	len = strlen(buf);
	if (len >= 2 && len <= 8 && buf[len - 1] == ':' && strchr(buf, '\\') == NULL && strchr(buf, '/') == NULL) {
		const char *dir = getenv("CE_DEVDIR");
		buf[len - 1] = 0;
		snprintf(path, n, "%s/%s", (dir && *dir) ? dir : ".", buf);
		return;
	}
	for (i = 0; buf[i]; i++) if (buf[i] == '\\') buf[i] = '/';
	snprintf(path, n, "%s", buf);
}

HANDLE CreateFile(const void *name, DWORD access, DWORD share, void *sec, DWORD disp, DWORD flags, HANDLE tmpl)
{
	char path[1024];
	int oflags = O_RDWR | O_NOCTTY, fd;
	HANDLE h;
	handle_t *p;
	(void)access; (void)share; (void)sec; (void)flags; (void)tmpl;
	map_path(name, path, sizeof(path));
	switch (disp) {
	case 1: oflags |= O_CREAT | O_EXCL; break;  /* CREATE_NEW */
	case 2: oflags |= O_CREAT | O_TRUNC; break; /* CREATE_ALWAYS */
	case 4: oflags |= O_CREAT; break;           /* OPEN_ALWAYS */
	case 5: oflags |= O_TRUNC; break;           /* TRUNCATE_EXISTING */
	}
	fd = open(path, oflags, 0666);
	if (fd < 0 && (errno == EACCES || errno == EISDIR))
		fd = open(path, O_RDONLY | O_NOCTTY);
	if (fd < 0) { set_error(win_error_from_errno(errno)); return INVALID_HANDLE_VALUE; }
	h = new_handle(K_FILE);
	if (!h) { close(fd); set_error(ERROR_ACCESS_DENIED); return INVALID_HANDLE_VALUE; }
	p = get_handle(h);
	p->fd = fd;
	p->is_tty = isatty(fd);
	if (p->is_tty) {
		struct termios t;
		if (tcgetattr(fd, &t) == 0) {
			cfmakeraw(&t);
			t.c_cflag |= CLOCAL | CREAD;
			tcsetattr(fd, TCSANOW, &t);
		}
	}
	set_error(ERROR_SUCCESS);
	return h;
}

/* Waits until fd is readable; ms < 0 waits without limit. */
static int wait_readable(int fd, int ms)
{
	struct pollfd pfd;
	pfd.fd = fd; pfd.events = POLLIN; pfd.revents = 0;
	return poll(&pfd, 1, ms) > 0;
}

static long long now_ms(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return (long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

BOOL ReadFile(HANDLE h, void *buf, DWORD n, DWORD *nread, void *ov)
{
	handle_t *p = get_handle(h);
	(void)ov;
	if (nread) *nread = 0;
	if (!p || p->kind != K_FILE) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	if (n == 0) return TRUE;
	if (p->is_tty) {
		/* COMMTIMEOUTS: interval MAXDWORD with zero totals returns at once; otherwise the total
		 * time is constant + multiplier * n, 0 meaning no limit. */
		DWORD interval = p->timeouts[0], mult = p->timeouts[1], cst = p->timeouts[2];
		long long deadline;
		DWORD got = 0;
		int total = (int)(cst + mult * n);
		if (interval == 0xFFFFFFFF && mult == 0 && cst == 0) total = 0;
		else if (mult == 0 && cst == 0) total = -1;
		deadline = now_ms() + (total > 0 ? total : 0);
		while (got < n) {
			int wait = total < 0 ? -1 : (int)(deadline - now_ms());
			ssize_t r;
			if (total >= 0 && wait < 0) wait = 0;
			if (!wait_readable(p->fd, got > 0 && interval != 0 && interval != 0xFFFFFFFF ? (int)interval : wait))
				break;
			r = read(p->fd, (char *)buf + got, n - got);
			if (r <= 0) break;
			got += (DWORD)r;
		}
		if (nread) *nread = got;
		return TRUE;
	} else {
		ssize_t r = read(p->fd, buf, n);
		if (r < 0) { set_error(win_error_from_errno(errno)); return FALSE; }
		if (nread) *nread = (DWORD)r;
		return TRUE;
	}
}

BOOL WriteFile(HANDLE h, const void *buf, DWORD n, DWORD *nwritten, void *ov)
{
	handle_t *p = get_handle(h);
	DWORD done = 0;
	(void)ov;
	if (nwritten) *nwritten = 0;
	if (!p || p->kind != K_FILE) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	while (done < n) {
		ssize_t r = write(p->fd, (const char *)buf + done, n - done);
		if (r < 0) { if (errno == EINTR) continue; set_error(win_error_from_errno(errno)); return FALSE; }
		done += (DWORD)r;
	}
	if (nwritten) *nwritten = done;
	return TRUE;
}

DWORD SetFilePointer(HANDLE h, int32_t dist, int32_t *high, DWORD method)
{
	handle_t *p = get_handle(h);
	off_t r;
	(void)high;
	if (!p || p->kind != K_FILE) { set_error(ERROR_INVALID_HANDLE); return 0xFFFFFFFF; }
	if (p->is_tty) return 0;
	r = lseek(p->fd, dist, method == 1 ? SEEK_CUR : method == 2 ? SEEK_END : SEEK_SET);
	if (r < 0) { set_error(win_error_from_errno(errno)); return 0xFFFFFFFF; }
	return (DWORD)r;
}

BOOL CreateDirectory(const void *name, void *sec)
{
	char path[1024];
	(void)sec;
	map_path(name, path, sizeof(path));
	if (mkdir(path, 0777) != 0) { set_error(win_error_from_errno(errno)); return FALSE; }
	return TRUE;
}

BOOL GetDiskFreeSpaceEx(const void *name, uint64_t *freeAvail, uint64_t *total, uint64_t *totalFree)
{
	char path[1024];
	struct statvfs s;
	map_path(name, path, sizeof(path));
	if (statvfs(path[0] ? path : ".", &s) != 0) { set_error(win_error_from_errno(errno)); return FALSE; }
	if (freeAvail) *freeAvail = (uint64_t)s.f_bavail * s.f_frsize;
	if (total) *total = (uint64_t)s.f_blocks * s.f_frsize;
	if (totalFree) *totalFree = (uint64_t)s.f_bfree * s.f_frsize;
	return TRUE;
}

BOOL DeviceIoControl(HANDLE h, DWORD code, void *in, DWORD nin, void *out, DWORD nout, DWORD *ret, void *ov)
{
	(void)h; (void)code; (void)in; (void)nin; (void)out; (void)nout; (void)ov;
	if (ret) *ret = 0;
	set_error(ERROR_NOT_SUPPORTED);
	return FALSE;
}

HANDLE OpenStore(const void *name) { (void)name; set_error(ERROR_FILE_NOT_FOUND); return INVALID_HANDLE_VALUE; }

/* ------------------------------------------------------------------ serial ports */

typedef struct {
	DWORD DCBlength, BaudRate, Flags;
	uint16_t wReserved, XonLim, XoffLim;
	uint8_t ByteSize, Parity, StopBits;
	char XonChar, XoffChar, ErrorChar, EofChar, EvtChar;
	uint16_t wReserved1;
} DCB;

static speed_t baud_const(DWORD b)
{
	switch (b) {
	case 300: return B300; case 1200: return B1200; case 2400: return B2400; case 4800: return B4800;
	case 9600: return B9600; case 19200: return B19200; case 38400: return B38400;
	case 57600: return B57600; case 115200: return B115200; case 230400: return B230400;
	default: return B9600;
	}
}

BOOL GetCommState(HANDLE h, DCB *dcb)
{
	handle_t *p = get_handle(h);
	if (!p || p->kind != K_FILE) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	if (p->has_dcb) {
		memcpy(dcb, p->dcb, sizeof(DCB));
	} else {
		memset(dcb, 0, sizeof(DCB));
		dcb->DCBlength = sizeof(DCB);
		dcb->BaudRate = 9600;
		dcb->Flags = 1;
		dcb->ByteSize = 8;
	}
	return TRUE;
}

BOOL SetCommState(HANDLE h, DCB *dcb)
{
	handle_t *p = get_handle(h);
	if (!p || p->kind != K_FILE) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	memcpy(p->dcb, dcb, sizeof(DCB));
	p->has_dcb = 1;
	if (p->is_tty) {
		struct termios t;
		if (tcgetattr(p->fd, &t) == 0) {
			speed_t sp = baud_const(dcb->BaudRate);
			cfsetispeed(&t, sp);
			cfsetospeed(&t, sp);
			t.c_cflag &= ~(CSIZE | PARENB | PARODD | CSTOPB);
			t.c_cflag |= dcb->ByteSize == 7 ? CS7 : dcb->ByteSize == 6 ? CS6 : dcb->ByteSize == 5 ? CS5 : CS8;
			if (dcb->Parity == 1) t.c_cflag |= PARENB | PARODD;
			else if (dcb->Parity == 2) t.c_cflag |= PARENB;
			if (dcb->StopBits == 2) t.c_cflag |= CSTOPB;
			tcsetattr(p->fd, TCSANOW, &t);
		}
	}
	return TRUE;
}

BOOL GetCommTimeouts(HANDLE h, DWORD *c)
{
	handle_t *p = get_handle(h);
	if (!p || p->kind != K_FILE) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	memcpy(c, p->timeouts, sizeof(p->timeouts));
	return TRUE;
}

BOOL SetCommTimeouts(HANDLE h, const DWORD *c)
{
	handle_t *p = get_handle(h);
	if (!p || p->kind != K_FILE) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	memcpy(p->timeouts, c, sizeof(p->timeouts));
	return TRUE;
}

BOOL SetupComm(HANDLE h, DWORD in, DWORD out) { (void)in; (void)out; return get_handle(h) != NULL; }
BOOL SetCommMask(HANDLE h, DWORD mask) { (void)mask; return get_handle(h) != NULL; }

BOOL PurgeComm(HANDLE h, DWORD flags)
{
	handle_t *p = get_handle(h);
	if (!p || p->kind != K_FILE) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	if (p->is_tty) {
		if ((flags & 0x0008) && (flags & 0x0004)) tcflush(p->fd, TCIOFLUSH);
		else if (flags & 0x0008) tcflush(p->fd, TCIFLUSH);
		else if (flags & 0x0004) tcflush(p->fd, TCOFLUSH);
	}
	return TRUE;
}

BOOL EscapeCommFunction(HANDLE h, DWORD func)
{
	handle_t *p = get_handle(h);
	if (!p || p->kind != K_FILE) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	if (p->is_tty) {
		int bits = 0;
		if (func == 5 || func == 6) bits = TIOCM_DTR;   /* SETDTR / CLRDTR */
		if (func == 3 || func == 4) bits = TIOCM_RTS;   /* SETRTS / CLRRTS */
		if (bits) ioctl(p->fd, (func == 5 || func == 3) ? TIOCMBIS : TIOCMBIC, &bits);
		if (func == 8) ioctl(p->fd, TIOCSBRK, 0);
		if (func == 9) ioctl(p->fd, TIOCCBRK, 0);
	}
	return TRUE;
}

BOOL GetCommModemStatus(HANDLE h, DWORD *status)
{
	handle_t *p = get_handle(h);
	int bits = 0;
	if (!p || p->kind != K_FILE) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	*status = 0;
	if (p->is_tty && ioctl(p->fd, TIOCMGET, &bits) == 0) {
		if (bits & TIOCM_CTS) *status |= 0x0010;
		if (bits & TIOCM_DSR) *status |= 0x0020;
		if (bits & TIOCM_RI) *status |= 0x0040;
		if (bits & TIOCM_CD) *status |= 0x0080;
	}
	return TRUE;
}

BOOL WaitCommEvent(HANDLE h, DWORD *mask, void *ov)
{
	handle_t *p = get_handle(h);
	(void)ov;
	if (!p || p->kind != K_FILE) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	wait_readable(p->fd, -1);
	if (mask) *mask = 0x0001; /* EV_RXCHAR */
	return TRUE;
}

/* ------------------------------------------------------------------ events, queues, waits */

HANDLE CreateEvent(void *sec, BOOL manual, BOOL initial, const void *name)
{
	HANDLE h = new_handle(K_EVENT);
	handle_t *p;
	(void)sec;
	if (!h) { set_error(ERROR_ACCESS_DENIED); return 0; }
	p = get_handle(h);
	p->manual_reset = manual;
	p->signalled = initial;
	decode_str(name, p->name, sizeof(p->name));
	return h;
}

/* A system event opened by name does not exist here. */
HANDLE OpenEvent(DWORD access, BOOL inherit, const void *name)
{
	(void)access; (void)inherit; (void)name;
	set_error(ERROR_FILE_NOT_FOUND);
	return 0;
}

BOOL EventModify(HANDLE h, DWORD func)
{
	handle_t *p = get_handle(h);
	if (!p || p->kind != K_EVENT) { set_error(ERROR_INVALID_HANDLE); return FALSE; }
	pthread_mutex_lock(&hlock);
	if (func == 3) p->signalled = 1;            /* EVENT_SET */
	else if (func == 2) p->signalled = 0;       /* EVENT_RESET */
	else if (func == 1) p->signalled = 1;       /* EVENT_PULSE */
	pthread_cond_broadcast(&hcond);
	pthread_mutex_unlock(&hlock);
	return TRUE;
}

DWORD WaitForSingleObject(HANDLE h, DWORD ms)
{
	handle_t *p = get_handle(h);
	struct timespec until;
	DWORD r = WAIT_TIMEOUT;
	if (!p) { set_error(ERROR_INVALID_HANDLE); return WAIT_FAILED; }
	clock_gettime(CLOCK_REALTIME, &until);
	if (ms != INFINITE) {
		until.tv_sec += ms / 1000;
		until.tv_nsec += (long)(ms % 1000) * 1000000;
		if (until.tv_nsec >= 1000000000) { until.tv_sec++; until.tv_nsec -= 1000000000; }
	}
	pthread_mutex_lock(&hlock);
	for (;;) {
		if (p->kind == K_FREE) { r = WAIT_FAILED; break; }
		if (p->kind == K_EVENT && p->signalled) {
			if (!p->manual_reset) p->signalled = 0;
			r = WAIT_OBJECT_0;
			break;
		}
		if (ms == INFINITE) pthread_cond_wait(&hcond, &hlock);
		else if (pthread_cond_timedwait(&hcond, &hlock, &until) == ETIMEDOUT) break;
	}
	pthread_mutex_unlock(&hlock);
	return r;
}

HANDLE CreateMsgQueue(const void *name, void *options)
{
	HANDLE h = new_handle(K_QUEUE);
	(void)options;
	if (h) decode_str(name, get_handle(h)->name, sizeof(get_handle(h)->name));
	return h;
}

BOOL ReadMsgQueue(HANDLE h, void *buf, DWORD size, DWORD *read, DWORD ms, DWORD *flags)
{
	(void)buf; (void)size;
	if (read) *read = 0;
	if (flags) *flags = 0;
	if (WaitForSingleObject(h, ms) == WAIT_FAILED) return FALSE;
	set_error(ERROR_TIMEOUT);
	return FALSE;
}

BOOL CloseMsgQueue(HANDLE h) { return CloseHandle(h); }

HANDLE RequestDeviceNotifications(const void *devclass, HANDLE queue, BOOL all)
{
	(void)devclass; (void)all;
	if (!get_handle(queue)) { set_error(ERROR_INVALID_HANDLE); return 0; }
	return new_handle(K_NOTIFY);
}

BOOL StopDeviceNotifications(HANDLE h) { return CloseHandle(h); }

BOOL InterruptInitialize(DWORD id, HANDLE ev, void *data, DWORD size)
{
	(void)id; (void)ev; (void)data; (void)size;
	set_error(ERROR_NOT_SUPPORTED);
	return FALSE;
}

void InterruptDone(DWORD id) { (void)id; }

/* ------------------------------------------------------------------ windows and input */

HANDLE FindWindow(const void *cls, const void *name) { (void)cls; (void)name; set_error(ERROR_INVALID_WINDOW_HANDLE); return 0; }
HANDLE FindWindowW(const void *cls, const void *name) { return FindWindow(cls, name); }
BOOL ShowWindow(HANDLE h, int cmd) { (void)h; (void)cmd; return FALSE; }
BOOL SetForegroundWindow(HANDLE h) { (void)h; return TRUE; }
BOOL BringWindowToTop(HANDLE h) { (void)h; return TRUE; }
BOOL SetWindowPos(HANDLE h, int after, int x, int y, int cx, int cy, DWORD flags) { (void)h; (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags; return TRUE; }
HANDLE SetFocus(HANDLE h) { (void)h; return 0; }
HANDLE GetCapture(void) { return 0; }
int32_t GetWindowLong(HANDLE h, int index) { (void)h; (void)index; return 0; }
int32_t SetWindowLong(HANDLE h, int index, int32_t value) { (void)h; (void)index; (void)value; return 0; }
int32_t SendMessage(HANDLE h, DWORD msg, int32_t w, int32_t l) { (void)h; (void)msg; (void)w; (void)l; return 0; }
int ShowCursor(BOOL show) { return show ? 0 : -1; }
void keybd_event(uint8_t vk, uint8_t scan, DWORD flags, DWORD extra) { (void)vk; (void)scan; (void)flags; (void)extra; }
int ChangeDisplaySettingsEx(const void *dev, void *mode, HANDLE hwnd, DWORD flags, void *param) { (void)dev; (void)mode; (void)hwnd; (void)flags; (void)param; return 0; }
BOOL TouchCalibrate(void) { return TRUE; }
BOOL SHCreateShortcut(const void *shortcut, const void *target) { (void)shortcut; (void)target; set_error(ERROR_NOT_SUPPORTED); return FALSE; }

/* The input panel: shown and hidden successfully, its info left as the caller gave it. */
BOOL SipShowIM(DWORD flags) { (void)flags; return TRUE; }
BOOL SipGetInfo(void *info) { (void)info; return TRUE; }
BOOL SipSetInfo(void *info) { (void)info; return TRUE; }

/* ------------------------------------------------------------------ system */

DWORD GetTickCount(void) { return (DWORD)now_ms(); }
int32_t GetCallerProcess(void) { return (int32_t)getpid(); }
BOOL CeSetThreadAffinity(HANDLE h, DWORD proc) { (void)h; (void)proc; return TRUE; }
void GwesPowerOffSystem(void) { }

typedef struct { uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME;

void GetSystemTime(SYSTEMTIME *st)
{
	struct timespec ts;
	struct tm tm;
	clock_gettime(CLOCK_REALTIME, &ts);
	gmtime_r(&ts.tv_sec, &tm);
	st->wYear = (uint16_t)(tm.tm_year + 1900);
	st->wMonth = (uint16_t)(tm.tm_mon + 1);
	st->wDayOfWeek = (uint16_t)tm.tm_wday;
	st->wDay = (uint16_t)tm.tm_mday;
	st->wHour = (uint16_t)tm.tm_hour;
	st->wMinute = (uint16_t)tm.tm_min;
	st->wSecond = (uint16_t)tm.tm_sec;
	st->wMilliseconds = (uint16_t)(ts.tv_nsec / 1000000);
}

/* The clock of this machine is not changed. */
BOOL SetSystemTime(const SYSTEMTIME *st) { (void)st; return TRUE; }
BOOL SetLocalTime(const SYSTEMTIME *st) { (void)st; return TRUE; }
BOOL SetTimeZoneInformation(const void *tzi) { (void)tzi; return TRUE; }

BOOL GetSystemMemoryDivision(DWORD *store, DWORD *ram, DWORD *pageSize)
{
	long pages = sysconf(_SC_PHYS_PAGES), size = sysconf(_SC_PAGESIZE);
	*store = 0;
	*ram = (DWORD)(pages > 0 ? pages : 0);
	*pageSize = (DWORD)(size > 0 ? size : 4096);
	return TRUE;
}

DWORD SetSystemMemoryDivision(DWORD pages) { (void)pages; return 0; }

DWORD KernelIoControl(DWORD code, void *in, DWORD nin, void *out, DWORD nout, DWORD *ret)
{
	(void)code; (void)in; (void)nin; (void)out; (void)nout;
	if (ret) *ret = 0;
	set_error(ERROR_NOT_SUPPORTED);
	return FALSE;
}

BOOL CreateProcess(const void *image, const void *cmd, void *pa, void *ta, BOOL inherit, DWORD flags, void *env, void *dir, void *si, void *pi)
{
	(void)image; (void)cmd; (void)pa; (void)ta; (void)inherit; (void)flags; (void)env; (void)dir; (void)si; (void)pi;
	set_error(ERROR_FILE_NOT_FOUND);
	return FALSE;
}

DWORD GetFileVersionInfoSize(const void *file, DWORD *handle) { (void)file; if (handle) *handle = 0; set_error(ERROR_NOT_SUPPORTED); return 0; }
BOOL GetFileVersionInfo(const void *file, DWORD handle, DWORD len, void *buf) { (void)file; (void)handle; (void)len; (void)buf; set_error(ERROR_NOT_SUPPORTED); return FALSE; }
BOOL VerQueryValue(const void *buf, const void *sub, void **out, DWORD *len) { (void)buf; (void)sub; if (out) *out = 0; if (len) *len = 0; return FALSE; }
void *LocalAlloc(int flags, DWORD size) { return (flags & 0x40) ? calloc(1, size) : malloc(size); }
void *LocalFree(void *p) { free(p); return 0; }

/* ------------------------------------------------------------------ registry (no keys) */

int32_t RegOpenKeyEx(DWORD key, const void *sub, int32_t opt, int32_t sam, DWORD *res) { (void)key; (void)sub; (void)opt; (void)sam; if (res) *res = 0; return ERROR_FILE_NOT_FOUND; }
int32_t RegCreateKeyEx(DWORD key, const void *sub, int32_t r, const void *cls, int32_t opt, int32_t sam, void *sec, DWORD *res, DWORD *disp) { (void)key; (void)sub; (void)r; (void)cls; (void)opt; (void)sam; (void)sec; if (res) *res = 0; if (disp) *disp = 0; return ERROR_ACCESS_DENIED; }
int32_t RegCloseKey(DWORD key) { (void)key; return ERROR_SUCCESS; }
int32_t RegDeleteKey(DWORD key, const void *sub) { (void)key; (void)sub; return ERROR_FILE_NOT_FOUND; }
int32_t RegDeleteValue(DWORD key, const void *name) { (void)key; (void)name; return ERROR_FILE_NOT_FOUND; }
int32_t RegEnumKeyEx(DWORD key, int32_t i, void *name, int32_t *len, int32_t r, void *cls, int32_t cl, int32_t ft) { (void)key; (void)i; (void)name; (void)len; (void)r; (void)cls; (void)cl; (void)ft; return ERROR_NO_MORE_ITEMS; }
int32_t RegEnumValue(DWORD key, int32_t i, void *name, int32_t *len, int32_t r, int32_t t, void *data, int32_t dl) { (void)key; (void)i; (void)name; (void)len; (void)r; (void)t; (void)data; (void)dl; return ERROR_NO_MORE_ITEMS; }
int32_t RegFlushKey(DWORD key) { (void)key; return ERROR_SUCCESS; }
int32_t RegQueryInfoKey(DWORD key, void *cls, int32_t *cl, int32_t r, int32_t *a, int32_t *b, int32_t *c, int32_t *d, int32_t *e, int32_t *f, int32_t g, int32_t h)
{
	(void)key; (void)cls; (void)r; (void)g; (void)h;
	if (cl) *cl = 0;
	if (a) *a = 0;
	if (b) *b = 0;
	if (c) *c = 0;
	if (d) *d = 0;
	if (e) *e = 0;
	if (f) *f = 0;
	return ERROR_FILE_NOT_FOUND;
}
int32_t RegQueryValueEx(DWORD key, const void *name, int32_t r, int32_t *type, void *data, int32_t *len) { (void)key; (void)name; (void)r; (void)type; (void)data; if (len) *len = 0; return ERROR_FILE_NOT_FOUND; }
int32_t RegSetValueEx(DWORD key, const void *name, int32_t r, int32_t type, const void *data, int32_t len) { (void)key; (void)name; (void)r; (void)type; (void)data; (void)len; return ERROR_ACCESS_DENIED; }

/* ------------------------------------------------------------------ SerialTools (SerialCE/SerialXP) */
/* A virtual port object that is never created; errors are always "none". */

int32_t VPort_New(void) { return 1; }
void VPort_Delete(int32_t h) { (void)h; }
void VPort_EscapeZeros(int32_t h) { (void)h; }
int32_t VPort_GetErrHandle(int32_t h) { (void)h; return 1; }
int32_t VPort_GetCreated(int32_t h) { (void)h; return 0; }
void VPort_SetCreated(int32_t h, int32_t c) { (void)h; (void)c; }
int32_t VPort_GetComPort(int32_t h) { (void)h; return 0; }
void VPort_SetComPort(int32_t h, int32_t p) { (void)h; (void)p; }
int32_t VPort_GetBufferSize(int32_t h) { (void)h; return 0; }
void VPort_SetBufferSize(int32_t h, int32_t s) { (void)h; (void)s; }
int32_t VPort_GetTimeout(int32_t h) { (void)h; return 0; }
void VPort_SetTimeout(int32_t h, int32_t t) { (void)h; (void)t; }
void VPort_GetStartTrigger(int32_t h, void **t) { (void)h; *t = 0; }
void VPort_SetStartTrigger(int32_t h, const void *t) { (void)h; (void)t; }
void VPort_GetEndTrigger(int32_t h, void **t) { (void)h; *t = 0; }
void VPort_SetEndTrigger(int32_t h, const void *t) { (void)h; (void)t; }
int32_t VPort_PortStatus(int32_t h, int32_t status, int32_t timeout) { (void)h; (void)status; (void)timeout; return 0; }
void VPort_DataFromPort(int32_t h, int32_t size, int32_t timeout, void **data) { (void)h; (void)size; (void)timeout; *data = 0; }
void VPort_DataFromPort2(int32_t h, const void *s, const void *e, int32_t timeout, void **data) { (void)h; (void)s; (void)e; (void)timeout; *data = 0; }
void VPort_DataFromPort3(int32_t h, void **data) { (void)h; *data = 0; }
int32_t VPort_DataToPort(int32_t h, const void *data) { (void)h; (void)data; return 0; }
int16_t Error_ErrNum(int32_t h) { (void)h; return 0; }
void Error_ErrDesc(int32_t h, void **msg) { (void)h; *msg = 0; }

/* oleaut32: strings handed out by this library are never allocated, so there is nothing to free. */
int32_t SysFreeString(void *bstr) { (void)bstr; return 0; }

/* ------------------------------------------------------------------ SysInfoLib, SPILib, T20Support2 */
/* No Colibri module: versions 0, no processor or board information. */

void SILGetLibVersion(int32_t *maj, int32_t *min, int32_t *build) { *maj = 0; *min = 0; *build = 0; }
void GetSystemSpeeds(int32_t *cpu, int32_t *ram, int32_t *bus) { *cpu = 0; *ram = 0; *bus = 0; }
BOOL GetProcessorInfo(uint16_t *buf) { (void)buf; set_error(ERROR_NOT_SUPPORTED); return FALSE; }
BOOL GetBoardVersion(void *cfg) { memset(cfg, 0, 8); set_error(ERROR_NOT_SUPPORTED); return FALSE; }
BOOL GetBoardSerial(DWORD *sn) { *sn = 0; set_error(ERROR_NOT_SUPPORTED); return FALSE; }
BOOL GetImageInfo(DWORD *bspver, uint16_t *st) { memset(bspver, 0, 3 * sizeof(DWORD)); memset(st, 0, 8 * sizeof(uint16_t)); set_error(ERROR_NOT_SUPPORTED); return FALSE; }

void SPIGetLibVersion(DWORD *maj, DWORD *min, DWORD *build) { *maj = 0; *min = 0; *build = 0; }
DWORD SPIInit(DWORD ch, DWORD bits, DWORD freq, DWORD slave, DWORD mode, void *pins) { (void)ch; (void)bits; (void)freq; (void)slave; (void)mode; (void)pins; return FALSE; }
void SPIDeinit(DWORD ch) { (void)ch; }
DWORD SPIReadWritePolling(DWORD ch, DWORD *rx, DWORD *tx, DWORD n, DWORD cs) { (void)ch; (void)tx; (void)cs; memset(rx, 0, n * sizeof(DWORD)); return 0; }
DWORD SPIWritePolling(DWORD ch, DWORD *buf, DWORD n, DWORD cs) { (void)ch; (void)buf; (void)n; (void)cs; return 0; }

DWORD GetCurrentProcessorNumber(void) { return 0; }
int32_t T20NumProc(void) { return 1; }
