/* 替身：气体检测仪（设备无法在此提供）。
 * 打开一个伪终端，在给定路径建立指向它的符号链接；接收请求帧（"CMD"、CRC 高低字节、类型、长度高低字节、数据），
 * 用自己的 CRC-16 校验并打印；应答文件中有同名命令的正确请求，回复同类型、该数据的一帧。
 * 应答文件每行一条：命令名 十六进制数据，# 开始注释。命令名与数值来自 cmd_names.h（由 src/cdc_types.cs 生成）。
 * 用法：device 链接路径 应答文件 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

struct cmd_name { const char *name; int type; };
static const struct cmd_name cmd_names[] = {
#include "cmd_names.h"
};
#define CMD_COUNT ((int)(sizeof(cmd_names) / sizeof(cmd_names[0])))

static unsigned char *reply_body[256];
static int reply_len[256];

static const char *name_of(int type)
{
    for (int i = 0; i < CMD_COUNT; i++)
        if (cmd_names[i].type == type)
            return cmd_names[i].name;
    return "未知命令";
}

static unsigned short crc16(const unsigned char *p, int n)
{
    unsigned short crc = 0xFFFF;
    for (int i = 0; i < n; i++) {
        crc ^= p[i];
        for (int j = 0; j < 8; j++)
            crc = (crc & 1) ? (crc >> 1) ^ 0xA001 : crc >> 1;
    }
    return (unsigned short)((crc >> 8) | (crc << 8));
}

static void print_hex(const unsigned char *p, int n)
{
    for (int i = 0; i < n; i++)
        printf("%02X", p[i]);
    printf("\n");
}

static void load_replies(const char *path)
{
    char line[4096], name[128], hex[4000];
    FILE *f = fopen(path, "r");
    if (!f) {
        perror(path);
        exit(1);
    }
    while (fgets(line, sizeof line, f)) {
        char *comment = strchr(line, '#');
        if (comment)
            *comment = 0;
        hex[0] = 0;
        if (sscanf(line, "%127s %3999s", name, hex) < 1)
            continue;
        int type = -1;
        for (int i = 0; i < CMD_COUNT; i++)
            if (strcmp(cmd_names[i].name, name) == 0)
                type = cmd_names[i].type;
        if (type < 0) {
            fprintf(stderr, "应答文件：未知命令 %s\n", name);
            continue;
        }
        int n = (int)strlen(hex) / 2;
        reply_body[type] = realloc(reply_body[type], n + 1);
        for (int i = 0; i < n; i++)
            sscanf(hex + 2 * i, "%2hhx", &reply_body[type][i]);
        reply_len[type] = n;
    }
    fclose(f);
}

static void send_reply(int fd, int type)
{
    int n = reply_len[type];
    unsigned char *frame = malloc(n + 8);
    memcpy(frame, "CMD", 3);
    frame[5] = (unsigned char)type;
    frame[6] = (unsigned char)(n >> 8);
    frame[7] = (unsigned char)n;
    memcpy(frame + 8, reply_body[type], n);
    unsigned short crc = crc16(frame + 5, n + 3);
    frame[3] = (unsigned char)(crc >> 8);
    frame[4] = (unsigned char)crc;
    if (write(fd, frame, n + 8) != n + 8)
        perror("write");
    printf("应答 %s 数据 ", name_of(type));
    print_hex(reply_body[type], n);
    free(frame);
}

int main(int argc, char **argv)
{
    if (argc != 3) {
        fprintf(stderr, "用法：%s 链接路径 应答文件\n", argv[0]);
        return 2;
    }
    setvbuf(stdout, NULL, _IONBF, 0);
    load_replies(argv[2]);

    int fd = posix_openpt(O_RDWR | O_NOCTTY);
    if (fd < 0 || grantpt(fd) < 0 || unlockpt(fd) < 0) {
        perror("posix_openpt");
        return 1;
    }
    struct termios tio;
    tcgetattr(fd, &tio);
    cfmakeraw(&tio);
    tcsetattr(fd, TCSANOW, &tio);
    unlink(argv[1]);
    if (symlink(ptsname(fd), argv[1]) < 0) {
        perror(argv[1]);
        return 1;
    }
    /* 保持从端打开，程序关闭串口后主端读取不会出错 */
    int keep = open(ptsname(fd), O_RDWR | O_NOCTTY);
    printf("设备已就绪：%s -> %s\n", argv[1], ptsname(fd));

    unsigned char buf[65536 + 8];
    int len = 0;
    for (;;) {
        ssize_t got = read(fd, buf + len, sizeof buf - len);
        if (got < 0) {
            if (errno == EINTR)
                continue;
            perror("read");
            break;
        }
        len += (int)got;
        for (;;) {
            int head = 0;
            while (head + 2 < len && memcmp(buf + head, "CMD", 3) != 0)
                head++;
            memmove(buf, buf + head, len - head);
            len -= head;
            if (len < 8)
                break;
            int n = buf[6] * 256 + buf[7];
            if (len < n + 8)
                break;
            int good = crc16(buf + 5, n + 3) == buf[3] * 256 + buf[4];
            printf("请求 %s 数据 %s", name_of(buf[5]), n ? "" : "(无)");
            print_hex(buf + 8, n);
            printf("  CRC %s\n", good ? "正确" : "错误");
            if (good && reply_body[buf[5]])
                send_reply(fd, buf[5]);
            else if (good)
                printf("  无应答\n");
            memmove(buf, buf + n + 8, len - n - 8);
            len -= n + 8;
        }
    }
    close(keep);
    return 0;
}
