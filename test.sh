#!/usr/bin/env bash
# Builds and runs the tests against the stand-in server, which it starts and stops: first with
# the pre-check settings that let the game go on, then once more blocking this machine's address
# for the test that needs it, and once with a failing IP lookup.
set -euo pipefail
cd "$(dirname "$0")"
(cd stubs/server && npm ci --silent --no-audit --no-fund)
dotnet build tests/Tests.csproj -v q -nologo
pid=
stop() { if [ -n "$pid" ]; then kill "$pid" 2>/dev/null || true; wait "$pid" 2>/dev/null || true; pid=; fi; }
trap stop EXIT
start() {
  env "$@" node stubs/server/server.js > /tmp/server-stand-in.log 2>&1 &
  pid=$!
  for _ in $(seq 50); do curl -s -o /dev/null http://127.0.0.1:3700/json && return; sleep 0.2; done
  echo "the stand-in server did not start"; cat /tmp/server-stand-in.log; exit 1
}
start CASH_PLAYERS=cashplayer MIN_VERSION=1.0 BLOCKED_IPS=
dotnet test tests/Tests.csproj --no-build --filter "Server!=blocked&Server!=lookupfail"
stop
start CASH_PLAYERS=cashplayer MIN_VERSION=1.0 BLOCKED_IPS=127.0.0.1
dotnet test tests/Tests.csproj --no-build --filter "Server=blocked"
stop
start CASH_PLAYERS=cashplayer MIN_VERSION=1.0 BLOCKED_IPS= IP_LOOKUP_FAIL=1
dotnet test tests/Tests.csproj --no-build --filter "Server=lookupfail"
