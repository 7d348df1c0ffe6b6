#!/usr/bin/env bash
# Builds, makes a fresh test database, starts the portal on it, runs the tests and stops what it started.
set -euo pipefail
. "$(dirname "$0")/portal.sh"
build
db_start
db_create timetrack_test fresh
export TIMETRACK_DB="Host=localhost;Port=5432;Database=timetrack_test;Username=timetrack;Password=timetrack"
trap portal_stop EXIT
portal_start
runner=$(find ~/.nuget/packages/xunit.runner.console/2.9.3 -name xunit.console.exe -path '*net48*' | head -1)
status=0
mono "$runner" "$root/tests/TimeTrack.Tests/bin/Debug/net48/TimeTrack.Tests.dll" -parallel none -xml "$run/results.xml" || status=$?
echo "The library example on a fresh database:"
db_create timetrack_example fresh
TIMETRACK_DB="${TIMETRACK_DB/timetrack_test/timetrack_example}" mono "$root/003_APITimeTrack/example/bin/Debug/net48/time.track.example.exe" || status=1
sed -n 's/.*<assembly [^>]* passed="\([0-9]*\)" failed="\([0-9]*\)".*/\1 passed, \2 failed/p' "$run/results.xml"
exit $status
