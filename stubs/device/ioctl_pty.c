/* 替身的一部分：Mono 的 SerialPort 打开串口时用 TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC 设置 DTR 和 RTS，
 * 伪终端拒绝这四个请求，打开失败。此库经 LD_PRELOAD 包装 ioctl：这四个请求的真实调用失败时报告成功
 * （TIOCMGET 报告没有置位的线），其他调用原样转交。 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int ret = real_ioctl(fd, request, arg);
    if (ret == -1 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return ret;
}
