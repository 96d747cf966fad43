#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs every test under Mono and Xvfb from
# the test output folder (AppPaths hangs its paths off the entry assembly's folder).
set -eu
cd "$(dirname "$0")"
dotnet build Tests.csproj -nologo -v q -clp:ErrorsOnly
cd bin/Debug/net48
MONO_IOMAP=all xvfb-run -a mono xunit.console.exe Tests.dll -parallel none -noshadow -noappdomain "$@"
