#!/usr/bin/env bash
# Prepares the machine (scripts/prepare.sh) and the stand-in's certificate, then builds and runs
# the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")/.."
scripts/prepare.sh
stubs/make-cert.sh
MONO_IOMAP=all dotnet test
