#!/usr/bin/env bash
# Stops what scripts/start.sh started. SIGTERM makes mono-service run the service's OnStop.
cd "$(dirname "$0")/.."
for pid in lanlavio.pid cis-stub.pid; do
    [ -f $pid ] && kill "$(cat $pid)"; rm -f $pid
done
