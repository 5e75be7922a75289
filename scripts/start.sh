#!/usr/bin/env bash
# Prepares the machine and the database, builds, makes the test certificate when it is missing,
# then starts the CIS stand-in and the service (under mono-service) in the background.
# scripts/stop.sh stops both.
set -euo pipefail
cd "$(dirname "$0")/.."
scripts/prepare.sh
dotnet build
stubs/make-cert.sh
mkdir -p logs
mono stubs/CisStub/bin/Debug/net48/CisStub.exe >> logs/cis-stub.log 2>&1 &
echo $! > cis-stub.pid
sleep 1
# mono-service does not start while its lock file exists, and a crashed run leaves it behind.
[ -f lanlavio.pid ] && ! kill -0 "$(cat lanlavio.pid)" 2>/dev/null && rm -f lanlavio.pid
MONO_IOMAP=all mono-service -l:lanlavio.pid -d:"$PWD" src/bin/Debug/net48/LanlaVio.exe
