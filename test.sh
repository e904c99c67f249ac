#!/bin/bash
# Builds everything, starts the device stand-in and runs the tests one after another under Mono,
# on an Xvfb display of its own when none is set; a run that hangs is stopped after 20 minutes.
set -e
cd "$(dirname "$0")"
bash build.sh
if [ -z "$DISPLAY" ]; then
    Xvfb :97 -screen 0 1024x768x24 >/dev/null 2>&1 &
    trap "kill $!" EXIT
    export DISPLAY=:97
    sleep 1
fi
export MONO_IOMAP=all
log=$(mktemp)
set +e
timeout 1200 mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/ModbusSrvCfgTool.Tests/bin/Debug/net48/ModbusSrvCfgTool.Tests.dll -parallel none | tee "$log"
rc=${PIPESTATUS[0]}
grep -o "Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*" "$log" \
    | awk -F'[:,] *' '{ print $2 - $4 - $6 - $8 " passed, " $4 + $6 " failed" }'
exit $rc
