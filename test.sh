#!/bin/bash
# 安装所需的软件包，构建，在 xvfb-run 下用 Mono 运行测试
set -eo pipefail
cd "$(dirname "$0")"
pkgs="mono-devel xvfb xauth fonts-wqy-zenhei"
dpkg -s $pkgs >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $pkgs; }
dotnet build tests/tests.csproj -nologo -v q
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
cd tests/bin/Debug/net48
ln -sf /usr/share/fonts/truetype/wqy/wqy-zenhei.ttc "C:\\Windows\\Fonts\\simsun.ttc"
xvfb-run -a -s "-screen 0 1280x800x24" mono "$runner" tests.dll -parallel none | tee test.log
grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' test.log | awk -F'[:,] ' '{ print $2 - $4 - $6 " passed, " $4 + $6 " failed" }'
