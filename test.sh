#!/usr/bin/env bash
# Builds the solution and runs every test under Mono.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
# The program was written for a Chinese Windows: dates show and reach the SQL as 2026/12/1 (zh-CN short date).
export LANG=zh_CN.UTF-8
dotnet build EVRILIO.slnx -nologo -v q
# One run at a time on this machine: the database listens on one port.
exec 9>/tmp/evrilio-test.lock; flock 9
# The database and memcached outlive a killed run: they must not hold the lock.
bash database/db.sh start 9>&-
trap 'bash database/db.sh stop' EXIT
# Mono's file dialogs open in the last folder kept in ~/.mono/mwf_config; a folder since deleted (another
# checkout's) makes the tests' save dialogs ask again and again, so each run starts without it.
rm -f "$HOME/.mono/mwf_config"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/EVRILIO.Tests/bin/Debug/EVRILIO.Tests.dll -parallel none "$@"
