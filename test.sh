#!/usr/bin/env bash
# Builds the game, the stand-ins, the player and the tests, then runs every test under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -v q -nologo
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
mono "$runner" tests/bin/Debug/Tests.dll -noshadow -parallel none | tee /tmp/xunit-output.txt
status=${PIPESTATUS[0]}
set -e
summary=$(grep -E "Total: [0-9]+" /tmp/xunit-output.txt | tail -n 1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
echo "$((total - failed - skipped)) passed, ${failed} failed"
exit "$status"
