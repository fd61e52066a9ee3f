#!/usr/bin/env bash
# Builds src/, stubs/ and tests/ together and runs the tests under Mono (windows under Xvfb).
# The runner's counts end the output as one line: "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")/.."
dotnet build MinoVel.slnx -v q -nologo -clp:NoSummary || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
export MONO_IOMAP=all
log=$(mktemp)
timeout -k 10 1200 xvfb-run -a mono "$runner" tests/MinoVel.Tests/bin/Debug/net48/MinoVel.Tests.dll -noshadow -parallel none "$@" 2>&1 | tee "$log"
rc=$?
line=$(grep -E '^=== TEST EXECUTION SUMMARY ===' -A 20 "$log" | grep -E 'Total: [0-9]+' | tail -1)
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
rm -f "$log"
[ -n "$total" ] || { echo "0 passed, 1 failed"; exit 1; }
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ]
