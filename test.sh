#!/bin/bash
# 安装所需的软件包，构建，在自己启动的 Xvfb 上用 Mono 运行测试
set -eo pipefail
cd "$(dirname "$0")"
pkgs="mono-devel xvfb xauth fonts-wqy-zenhei"
dpkg -s $pkgs >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $pkgs; }
dotnet build tests/tests.csproj -nologo -v q
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
cd tests/bin/Debug/net48
ln -sf /usr/share/fonts/truetype/wqy/wqy-zenhei.ttc "C:\\Windows\\Fonts\\simsun.ttc"
# Xvfb 自选一个能监听的显示号，就绪后写入 display.txt；-ac 不做访问控制，免去认证文件
rm -f display.txt
Xvfb -displayfd 3 -ac -screen 0 1280x800x24 3>display.txt 2>xvfb.log & xvfb=$!
trap "kill $xvfb 2>/dev/null || true" EXIT
until [ -s display.txt ]; do kill -0 $xvfb 2>/dev/null || { cat xvfb.log; exit 1; }; sleep 0.1; done
DISPLAY=:$(cat display.txt) mono "$runner" tests.dll -parallel none | tee test.log
grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' test.log | awk -F'[:,] ' '{ print $2 - $4 - $6 " passed, " $4 + $6 " failed" }'
