#!/usr/bin/env bash
# Builds the program, its stand-ins and the tests, then runs every test under Mono and Xvfb from
# the test output folder (AppPaths hangs its paths off the entry assembly's folder), with that folder as
# home, so Mono's file dialog starts from no remembered folder of an earlier run (~/.mono/mwf_config).
set -eu
cd "$(dirname "$0")"
dotnet build Tests.csproj -nologo -v q -clp:ErrorsOnly
cd bin/Debug/net48
HOME="$PWD" MONO_IOMAP=all xvfb-run -a mono xunit.console.exe Tests.dll -parallel none -noshadow -noappdomain "$@"
