#!/usr/bin/env bash
# Builds the examples (EVRILIO.Examples) and runs the one named, against the stand-ins start.sh uses:
# bash examples.sh socket|vehicle|app|tools|bank
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export LANG=zh_CN.UTF-8
dotnet build EVRILIO.Examples/EVRILIO.Examples.csproj -nologo -v q
# One run at a time on this machine: the database listens on one port.
exec 9>/tmp/evrilio-test.lock; flock 9
bash database/db.sh start 9>&-
trap 'bash database/db.sh stop' EXIT
if [ "$*" = bank ]; then
  # The bank front-end stand-in, built and started as start.sh does; the example asks it once it listens.
  dotnet build stubs/BankFrontEnd/BankFrontEnd.csproj -nologo -v q
  mono stubs/BankFrontEnd/bin/Debug/BankFrontEnd.exe >/dev/null 9>&- & bank=$!; trap 'kill $bank; bash database/db.sh stop' EXIT
  until : 2>/dev/null >/dev/tcp/127.0.0.1/8890; do kill -0 $bank; sleep 0.2; done
fi
mono EVRILIO.Examples/bin/Debug/EVRILIO.Examples.exe "$@"
