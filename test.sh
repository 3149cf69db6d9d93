#!/bin/sh
# Builds the stand-ins and the program, then runs the tests under Mono in Xvfb.
set -e
cd "$(dirname "$0")"
make -s -C stubs/win32
dotnet build -v q stubs/WindowsAPICodePack >/dev/null
export LD_LIBRARY_PATH="$PWD/stubs/win32${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export PATH="$PWD/stubs/bin:$PATH"
export MONO_IOMAP=all
export LD_PRELOAD="$PWD/stubs/win32/libpathmap.so"
# The stand-in editor's text and keyboard for the hotkey tests
tmp="$(mktemp -d)"
trap 'rm -rf "$tmp"' EXIT
export PASSER_TARGET="$tmp/target.txt" PASSER_KEYBOARD="$tmp/keyboard"
: > "$PASSER_KEYBOARD"
xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test CyvinoPasser/tests "$@"
