#!/usr/bin/env bash
# Starts the stand-in server when it is not running, then the game host with the given arguments.
set -euo pipefail
cd "$(dirname "$0")"
if ! curl -s -o /dev/null http://127.0.0.1:3700/json; then
  (cd stubs/server && npm ci --silent --no-audit --no-fund)
  nohup node stubs/server/server.js > .server.log 2>&1 &
  for _ in $(seq 50); do curl -s -o /dev/null http://127.0.0.1:3700/json && break; sleep 0.2; done
fi
exec dotnet run --project host -- "$@"
