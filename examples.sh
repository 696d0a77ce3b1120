#!/usr/bin/env bash
# Builds the examples (EVRILIO.Examples) and runs the one named, against the stand-ins start.sh uses:
# bash examples.sh socket|vehicle|app|tools
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export LANG=zh_CN.UTF-8
dotnet build EVRILIO.Examples/EVRILIO.Examples.csproj -nologo -v q
# One run at a time on this machine: the database listens on one port.
exec 9>/tmp/evrilio-test.lock; flock 9
bash database/db.sh start
trap 'bash database/db.sh stop' EXIT
mono EVRILIO.Examples/bin/Debug/EVRILIO.Examples.exe "$@"
