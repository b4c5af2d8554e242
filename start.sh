#!/bin/bash
# 构建并启动程序。加 --device 时同时启动设备替身：伪终端链接 /tmp/ttyGAS，应答 stubs/device/replies.txt，
# 程序预加载 ioctl_pty.so 以便 Mono 的 SerialPort 能打开伪终端；程序退出后替身随之结束。
set -e
cd "$(dirname "$0")"
dotnet build src/data_export_tool.csproj -nologo -v q
out=$PWD/src/bin/Debug/net48
ln -sf /usr/share/fonts/truetype/wqy/wqy-zenhei.ttc "$out/C:\\Windows\\Fonts\\simsun.ttc"
if [ "$1" = --device ]; then
    grep -oE '[A-Z][A-Z0-9_]+ = 0x[0-9A-F]+' src/cdc_types.cs | sed 's/\(.*\) = \(.*\)/{"\1", \2},/' > "$out/cmd_names.h"
    gcc -O2 -I "$out" -o "$out/device" stubs/device/device.c
    gcc -shared -fPIC -o "$out/ioctl_pty.so" stubs/device/ioctl_pty.c -ldl
    "$out/device" /tmp/ttyGAS stubs/device/replies.txt &
    trap "kill $!" EXIT
    sleep 0.5
    echo "在端口框中输入：/tmp/ttyGAS"
    export LD_PRELOAD="$out/ioctl_pty.so"
fi
cd "$out"
if [ -n "$DISPLAY" ]; then
    mono data_export_tool.exe
else
    xvfb-run -a -s "-screen 0 1280x800x24" mono data_export_tool.exe
fi
