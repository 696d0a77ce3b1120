#!/usr/bin/env bash
# Builds and starts the program under Xvfb (or on $DISPLAY when one is set).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
# The program was written for a Chinese Windows: dates show and reach the SQL as 2026/12/1 (zh-CN short date).
export LANG=zh_CN.UTF-8
dotnet build EVRILIO.Main/EVRILIO.Main.csproj -nologo -v q
bash database/db.sh start
dotnet build stubs/BankFrontEnd/BankFrontEnd.csproj -nologo -v q
mono stubs/BankFrontEnd/bin/Debug/BankFrontEnd.exe & bank=$!; trap 'kill $bank; bash database/db.sh stop' EXIT
# The file server of attachments: Debian's pyftpdlib on 127.0.0.1:21 (anonymous, writable), serving /tmp/evrilio-ftp.
mkdir -p /tmp/evrilio-ftp
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 21 -w -d /tmp/evrilio-ftp >/dev/null 2>&1 & ftp=$!; trap 'kill $bank $ftp; bash database/db.sh stop' EXIT
# It runs from its folder, as where it is installed (the reminder screen opens callback assemblies by file name).
(cd EVRILIO.Main/bin/Debug && if [ -n "${DISPLAY:-}" ]; then mono EVRILIO.Main.exe; else xvfb-run -a mono EVRILIO.Main.exe; fi)
