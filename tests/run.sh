#!/usr/bin/env bash
# Installs what is missing, starts the local MariaDB, builds everything and runs every test.
set -euo pipefail
cd "$(dirname "$0")/.."
need=()
command -v mono >/dev/null || need+=(mono-devel)
command -v xvfb-run >/dev/null || need+=(xvfb xauth)
command -v mariadbd >/dev/null || need+=(mariadb-server)
command -v gcc >/dev/null || need+=(gcc)
command -v xdg-open >/dev/null || need+=(xdg-utils)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
if ! mysqladmin ping --silent 2>/dev/null; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe >/dev/null 2>&1 &)
  for _ in $(seq 60); do mysqladmin ping --silent 2>/dev/null && break; sleep 1; done
fi
mysql < db/server.sql
dotnet build example -nologo -v q
dotnet build tests -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
out=$(xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noappdomain -parallel none "$@" 2>&1)
status=$?
echo "$out"
echo "$out" | sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' |
  while read -r total errors failed skipped; do echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"; done
exit $status
