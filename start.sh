#!/usr/bin/env bash
# Start command: builds the solution, starts the register stand-in on a local port, then runs
# NorvoDor.exe under Mono from its output folder with a Turkish culture. The stand-in is stopped
# when the program closes.
#
#   ./start.sh [PORT]                 PORT defaults to $NORVODOR_PORT, else 5001
#   xvfb-run -a ./start.sh [PORT]     where there is no X display
#
# Then pair from "Eşleme ve Başlangıç" with IP 127.0.0.1 and that port.
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
PORT="${1:-${NORVODOR_PORT:-5001}}"
STANDIN="$ROOT/stubs/RegisterStandIn/bin/Debug/net48/RegisterStandIn.exe"
APPDIR="$ROOT/NorvoDor/bin/Debug/net48"

cd "$ROOT"
dotnet build NorvoDor.sln

mono "$STANDIN" "$PORT" &
STANDIN_PID=$!
stop_standin() {
    kill "$STANDIN_PID" 2>/dev/null || true
    wait "$STANDIN_PID" 2>/dev/null || true
}
trap stop_standin EXIT
trap 'exit 130' INT TERM

# Wait (up to 15 s) until the stand-in listens.
ready=no
for _ in $(seq 1 150); do
    if (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; then
        ready=yes
        break
    fi
    if ! kill -0 "$STANDIN_PID" 2>/dev/null; then
        echo "start.sh: the register stand-in exited" >&2
        exit 1
    fi
    sleep 0.1
done
if [ "$ready" != yes ]; then
    echo "start.sh: the register stand-in does not listen on 127.0.0.1:$PORT" >&2
    exit 1
fi
echo "start.sh: register stand-in listening on 127.0.0.1:$PORT"

# VendorInfo.xml and the pair files are read and written in the current directory.
cd "$APPDIR"
LANG=tr_TR.UTF-8 mono NorvoDor.exe
