#!/usr/bin/env bash
# Runs the viewer against the printer STAND-IN, not a printer: a socat pty pair under /tmp/ejviewer-pty
# (end A for the viewer, the port its EjViewer.exe.config names; end B for the stand-in), the stand-in
# stubs/PrinterStandIn on B (its identity and accepted values in PrinterStandIn.settings next to its exe),
# then the viewer with the pty shim preloaded. Stops the stand-in and socat when the viewer exits.
# Builds nothing: first `dotnet build TelviroEj.slnx` and
# `gcc -shared -fPIC -O2 -o stubs/libptyshim.so stubs/ptyshim.c -ldl`.
# Usage: bash stubs/run-viewer.sh [path/EjViewer.exe]   (under `xvfb-run -a` when there is no display)
set -u
ROOT=$(cd "$(dirname "$0")/.." && pwd)
VIEWER=${1:-$ROOT/Telviro.Ej/EjViewer/bin/Debug/net48/EjViewer.exe}
PTY=/tmp/ejviewer-pty
STANDIN=
mkdir -p "$PTY" && rm -f "$PTY/A" "$PTY/B"
socat pty,raw,echo=0,link="$PTY/A" pty,raw,echo=0,link="$PTY/B" &
SOCAT=$!
trap 'kill $STANDIN $SOCAT 2>/dev/null' EXIT
trap 'exit 130' INT TERM
for i in $(seq 50); do [ -e "$PTY/A" ] && [ -e "$PTY/B" ] && break; sleep 0.1; done
mono "$ROOT/stubs/PrinterStandIn/bin/Debug/net48/PrinterStandIn.exe" "$PTY/B" >"$PTY/standin.log" 2>&1 &
STANDIN=$!
LD_PRELOAD=$ROOT/stubs/libptyshim.so mono "$VIEWER"
