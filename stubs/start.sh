#!/bin/bash
# Starts the program with the stand-ins from stubs/: a socat pty pair with the bus simulator on
# one end, the Profinet device stand-in on lo, and the program with the pty ioctl library
# preloaded. Everything started here stops when the program closes.
set -e
cd "$(dirname "$0")/.."
dotnet build -v q -nologo AM_LANVENOR_Config_Tool.slnx
gcc -shared -fPIC -o stubs/ptyioctl.so stubs/ptyioctl.c -ldl
PTY=/tmp/ttyAM0
socat pty,raw,echo=0,link=$PTY pty,raw,echo=0,link=$PTY.bus &
pids=$!
trap 'kill $pids 2>/dev/null' EXIT
sleep 1
mono stubs/BusSim/bin/Debug/net48/BusSim.exe $PTY.bus stubs/modules.txt &
pids="$pids $!"
mono stubs/ProfinetDevice/bin/Debug/net48/ProfinetDevice.exe 02-00-00-00-00-01 geraet-1 lo &
pids="$pids $!"
echo "Schnittstelle: $PTY"
LD_PRELOAD=$PWD/stubs/ptyioctl.so mono src/bin/Debug/net48/AM_LANVENOR_Config_Tool.exe
