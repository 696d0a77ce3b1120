#!/usr/bin/env bash
# Builds the solution and runs every test under Mono.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build EVRILIO.slnx -nologo -v q
bash database/db.sh start
trap 'bash database/db.sh stop' EXIT
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/EVRILIO.Tests/bin/Debug/EVRILIO.Tests.dll -parallel none "$@"
