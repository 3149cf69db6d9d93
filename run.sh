#!/bin/sh
# Starts Passer under Xvfb with the Windows stand-ins of stubs/ (see README).
# DISPLAY (default :99; an Xvfb is started there when none answers), PASSER_TARGET (the stand-in
# editor's text file), PASSER_KEYBOARD (the stand-in keyboard's FIFO) and PASSER_BROWSER_LOG may
# be set beforehand.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
make -s -C "$here/stubs/win32"
[ -f "$here/stubs/WindowsAPICodePack/bin/Microsoft.WindowsAPICodePack.Shell.dll" ] || dotnet build -v q "$here/stubs/WindowsAPICodePack" >/dev/null
[ -f "$here/CyvinoPasser/bin/Passer.exe" ] || dotnet build -v q "$here/CyvinoPasser/src/Passer.csproj"
export DISPLAY="${DISPLAY:-:99}"
if ! xdpyinfo >/dev/null 2>&1; then
	Xvfb "$DISPLAY" -screen 0 1280x1024x24 >/dev/null 2>&1 &
	sleep 1
	# A system tray for the tray icon
	if command -v trayer >/dev/null; then
		trayer --edge top --align right --widthtype request --height 24 >/dev/null 2>&1 &
	fi
fi
export PASSER_TARGET="${PASSER_TARGET:-/tmp/passer-target.txt}"
export PASSER_KEYBOARD="${PASSER_KEYBOARD:-/tmp/passer-keyboard}"
export PASSER_BROWSER_LOG="${PASSER_BROWSER_LOG:-/tmp/passer-browser.log}"
[ -p "$PASSER_KEYBOARD" ] || mkfifo "$PASSER_KEYBOARD"
export LD_LIBRARY_PATH="$here/stubs/win32${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export PATH="$here/stubs/bin:$PATH"
export MONO_IOMAP=all
export FONTCONFIG_FILE="$here/stubs/fonts.conf"
export LD_PRELOAD="$here/stubs/win32/libpathmap.so"
cd "$here/CyvinoPasser/bin"
exec mono Passer.exe
