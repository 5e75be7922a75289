#!/usr/bin/env bash
# Prepares the machine (scripts/prepare.sh), then builds and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
scripts/prepare.sh
MONO_IOMAP=all dotnet test
