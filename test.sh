#!/usr/bin/env bash
# Builds the solution and runs every test under Mono.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build EVRILIO.slnx -nologo -v q
# memcached on 127.0.0.1:11299 for the cache tests (MemcachedCache's default address).
(exec 3<>/dev/tcp/127.0.0.1/11299) 2>/dev/null || memcached -l 127.0.0.1 -p 11299 -d -u root
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/EVRILIO.Tests/bin/Debug/EVRILIO.Tests.dll -parallel none "$@"
