#!/usr/bin/env bash
# Starts the program against stubs/device.py, the stand-in for the robot's controller board, on a
# pair of pseudo-terminals from socat. Arguments are the starting values of registers 0, 1, 2, ...
set -eu
top=$(cd "$(dirname "$0")/.." && pwd)
exe=$top/src/bin/Debug/net48/WindowsFormsApplication1.exe
[ -f "$exe" ] || dotnet build "$top/src"
[ -f "$top/stubs/ptyshim.so" ] || gcc -shared -fPIC -o "$top/stubs/ptyshim.so" "$top/stubs/ptyshim.c" -ldl
line=$(mktemp -d)
socat pty,raw,echo=0,link="$line/program" pty,raw,echo=0,link="$line/board" &
socat_pid=$!
while [ ! -e "$line/program" ] || [ ! -e "$line/board" ]; do sleep 0.1; done
/usr/bin/python3 "$top/stubs/device.py" "$line/board" "$@" &
device_pid=$!
trap 'kill $device_pid $socat_pid; rm -rf "$line"' EXIT
echo "Port name to type into the window: $line/program"
LD_PRELOAD="$top/stubs/ptyshim.so" mono "$exe"
