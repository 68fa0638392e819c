#!/bin/bash
# Starts one of the programs: ./run.sh 002_part|005_part|006_part
set -e
cd "$(dirname "$0")"
case "$1" in
    002_part|005_part|006_part) ;;
    *) echo "usage: $0 002_part|005_part|006_part" >&2; exit 2 ;;
esac
exe="$1/bin/Debug/$1.exe"
[ -f "$exe" ] || dotnet build Parts.sln -v q -nologo >&2
export MONO_IOMAP=all
if [ -n "$DISPLAY" ]; then
    exec mono "$exe"
else
    exec xvfb-run -a -s "-screen 0 800x480x24" mono "$exe"
fi
