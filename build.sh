#!/usr/bin/env bash
# Restores and builds Embedded.sln, then runs both test projects:
#   tests/Net48.Tests (net48) under Mono with xunit.runner.console,
#   tests/Net.Tests (net10.0) with dotnet test.
# Ends with one line "N passed, N failed"; exits non-zero on a build error or a failed test.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1
rc=0
dotnet build "${SLN:-Embedded.sln}" -c Debug -nologo -v q -clp:ErrorsOnly -m || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
passed=0; failed=0
out=tests/Net48.Tests/bin/Debug/net48
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe 2>/dev/null | head -1)
if [ -f "$out/Net48.Tests.dll" ]; then
  xpid=""
  if [ -z "${DISPLAY:-}" ] && command -v Xvfb >/dev/null 2>&1; then
    # A display of its own for the WinForms tests; Xvfb picks a free number itself.
    dfile=$(mktemp)
    Xvfb -displayfd 3 -screen 0 1280x1024x24 -nolisten tcp 3>"$dfile" >/dev/null 2>&1 &
    xpid=$!
    for i in $(seq 100); do [ -s "$dfile" ] && break; sleep 0.1; done
    export DISPLAY=":$(head -1 "$dfile")"
  fi
  # One process per test namespace: WinForms under Mono keeps per-process thread state,
  # so each part's tests start from a clean process.
  : > /tmp/net48-tests.log
  for ns in $(grep -rhoE "^\s*namespace Net48\.Tests(\.[A-Za-z0-9_]+)+" tests/Net48.Tests --include=*.cs | sed -E 's/^\s*namespace //' | sort -u | awk 'k == "" || index($0, k ".") != 1 { print; k = $0 }'); do
    timeout 900 mono "$runner" "$out/Net48.Tests.dll" -noshadow -parallel none -namespace "$ns" > /tmp/net48-ns.log 2>&1 || rc=1
    cat /tmp/net48-ns.log >> /tmp/net48-tests.log
    grep -E "\[FAIL\]" /tmp/net48-ns.log
    line=$(grep -E "=== TEST EXECUTION SUMMARY ===" -A5 /tmp/net48-ns.log | grep -E "Total:" | tail -1)
    t=$(echo "$line" | sed -nE 's/.*Total: ([0-9]+).*/\1/p'); e=$(echo "$line" | sed -nE 's/.*Errors: ([0-9]+).*/\1/p'); f=$(echo "$line" | sed -nE 's/.*Failed: ([0-9]+).*/\1/p'); s=$(echo "$line" | sed -nE 's/.*Skipped: ([0-9]+).*/\1/p')
    [ -n "$t" ] || { echo "$ns: no summary"; tail -30 /tmp/net48-ns.log; t=0; f=1; e=0; s=0; rc=1; }
    passed=$((passed + t - f - e - s)); failed=$((failed + f + e))
  done
  echo "Net48.Tests totals: passed $passed, failed $failed"
  [ -z "$xpid" ] || kill "$xpid"
fi
dotnet test tests/Net.Tests/Net.Tests.csproj --no-build -nologo -v q --logger "console;verbosity=normal" --blame-hang-timeout 5m --blame-hang-dump-type none > /tmp/net-tests.log 2>&1; trc=$?
grep -E "^\s*(Failed |Total tests|error)" -A3 /tmp/net-tests.log | grep -vE "^\s*Passed [A-Z]" | head -60
np=$(sed -nE 's/^ +Passed: +([0-9]+)$/\1/p' /tmp/net-tests.log | tail -1); nf=$(sed -nE 's/^ +Failed: +([0-9]+)$/\1/p' /tmp/net-tests.log | tail -1)
if [ -n "$np$nf" ]; then np=${np:-0}; nf=${nf:-0}; fi
if [ -z "$np" ] && [ "$trc" -eq 0 ]; then np=0; nf=0; fi
[ "$trc" -eq 0 ] || rc=1
[ -n "$np" ] || { tail -30 /tmp/net-tests.log; np=0; nf=1; rc=1; }
# A run that ended badly (a test host crashed or hung) counts as a failure even with no failed test.
[ "$trc" -eq 0 ] || [ "$nf" -gt 0 ] || { grep -E "aborted|The test running when" -A1 /tmp/net-tests.log | head -8; nf=1; }
passed=$((passed + np)); failed=$((failed + nf))
[ "$failed" -eq 0 ] || rc=1
echo "$passed passed, $failed failed"
exit $rc
