#!/usr/bin/env bash
# Restores and builds Embedded.sln, then runs both test projects:
#   tests/Net48.Tests (net48) under Mono with xunit.runner.console,
#   tests/Net.Tests (net10.0) with dotnet test.
# Ends with one line "N passed, N failed"; exits non-zero on a build error or a failed test.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
rc=0
dotnet build Embedded.sln -c Debug -nologo -v q -clp:ErrorsOnly -m || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
passed=0; failed=0
out=tests/Net48.Tests/bin/Debug/net48
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe 2>/dev/null | head -1)
if [ -f "$out/Net48.Tests.dll" ]; then
  xvfb=""; [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null 2>&1 && xvfb="xvfb-run -a"
  $xvfb mono "$runner" "$out/Net48.Tests.dll" -noshadow -parallel none -xml /tmp/net48-results.xml > /tmp/net48-tests.log 2>&1 || rc=1
  grep -E "\[FAIL\]|Total:" /tmp/net48-tests.log
  line=$(grep -E "=== TEST EXECUTION SUMMARY ===" -A5 /tmp/net48-tests.log | grep -E "Total:" | tail -1)
  t=$(echo "$line" | sed -nE 's/.*Total: ([0-9]+).*/\1/p'); e=$(echo "$line" | sed -nE 's/.*Errors: ([0-9]+).*/\1/p'); f=$(echo "$line" | sed -nE 's/.*Failed: ([0-9]+).*/\1/p'); s=$(echo "$line" | sed -nE 's/.*Skipped: ([0-9]+).*/\1/p')
  [ -n "$t" ] || { cat /tmp/net48-tests.log | tail -30; t=0; f=1; e=0; s=0; rc=1; }
  passed=$((passed + t - f - e - s)); failed=$((failed + f + e))
fi
dotnet test tests/Net.Tests/Net.Tests.csproj --no-build -nologo -v q > /tmp/net-tests.log 2>&1; trc=$?
grep -E "^\s*(Failed |Passed!|Failed!|Total tests|error)" /tmp/net-tests.log | head -40
line=$(grep -E "(Passed|Failed)!" /tmp/net-tests.log | tail -1)
np=$(echo "$line" | sed -nE 's/.*Passed: +([0-9]+).*/\1/p'); nf=$(echo "$line" | sed -nE 's/.*Failed: +([0-9]+).*/\1/p')
if [ -z "$np" ] && [ "$trc" -eq 0 ]; then np=0; nf=0; fi
[ "$trc" -eq 0 ] || rc=1
[ -n "$np" ] || { tail -30 /tmp/net-tests.log; np=0; nf=1; rc=1; }
passed=$((passed + np)); failed=$((failed + nf))
[ "$failed" -eq 0 ] || rc=1
echo "$passed passed, $failed failed"
exit $rc
