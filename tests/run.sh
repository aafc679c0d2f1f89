#!/usr/bin/env bash
# Builds the whole solution and runs the tests under Mono on one Xvfb display; ends with "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build TelviroEj.slnx -v q -nologo || exit 1
gcc -shared -fPIC -O2 -o stubs/libptyshim.so stubs/ptyshim.c -ldl || exit 1
Xvfb :91 -nolisten tcp >/dev/null 2>&1 &
XPID=$!
for i in $(seq 50); do [ -e /tmp/.X11-unix/X91 ] && break; sleep 0.1; done
export DISPLAY=:91
out=$(mktemp)
dotnet test tests/Tests.csproj --no-build 2>&1 | tee "$out"
rc=${PIPESTATUS[0]}
kill $XPID 2>/dev/null
summary=$(grep -E '(Passed|Failed)!' "$out" | tail -1)
passed=$(echo "$summary" | sed -nE 's/.*Passed: *([0-9]+).*/\1/p')
failed=$(echo "$summary" | sed -nE 's/.*Failed: *([0-9]+),.*/\1/p')
echo "${passed:-0} passed, ${failed:-0} failed"
rm -f "$out"
[ "$rc" -eq 0 ] && [ -n "$summary" ]
