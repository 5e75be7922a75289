#!/usr/bin/env bash
# Prepares the machine and the database, builds, and starts the service in the background under
# mono-service. scripts/stop.sh stops it.
set -euo pipefail
cd "$(dirname "$0")/.."
scripts/prepare.sh
dotnet build
MONO_IOMAP=all mono-service -l:lanlavio.pid -d:"$PWD" src/bin/Debug/net48/LanlaVio.exe
