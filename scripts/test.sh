#!/bin/bash
# Builds the tests, starts the app on a fresh database, runs xunit, stops the app.
set -e
cd "$(dirname "$0")/.."
bash scripts/setup.sh
dotnet build tests/Web.Tests.csproj -nologo -v q
trap 'bash scripts/stop.sh' EXIT
bash scripts/start.sh --fresh

LOG=.run/xunit.log
RUNNER=${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
set +e
mono "$RUNNER" tests/bin/Web.Tests.dll 2>&1 | tee "$LOG"
rc=${PIPESTATUS[0]}
set -e

line=$(grep -A1 '=== TEST EXECUTION SUMMARY ===' "$LOG" | grep 'Total:' | tail -1 || true)
if [ -z "$line" ]; then
  echo "no xunit summary found (runner exit code $rc)"
  exit 1
fi
num() { echo "$line" | sed -n "s/.*$1: \([0-9]*\).*/\1/p"; }
total=$(num Total); errors=$(num Errors); failed=$(num Failed); skipped=$(num Skipped)
passed=$((total - failed - skipped - errors))
failed=$((failed + errors))
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$rc" -eq 0 ]
