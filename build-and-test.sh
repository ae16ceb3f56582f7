#!/usr/bin/env bash
# Builds both programs, the stand-ins and the tests, then runs every test under Mono (under
# xvfb-run: a test of the WinForms main window needs a display).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build SWGrader.slnx -c Release
packages="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Release/net48/Tests.dll -noshadow
