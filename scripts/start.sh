#!/usr/bin/env bash
# Builds and starts the portal at http://127.0.0.1:8080/ on the database timetrack (made from the schema on first start). Ctrl-C stops it.
set -euo pipefail
. "$(dirname "$0")/portal.sh"
build
db_start
db_create timetrack
trap portal_stop EXIT
portal_start
echo "time.track portal: http://127.0.0.1:8080/ (user admin, password admin)"
wait
