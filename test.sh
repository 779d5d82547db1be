#!/usr/bin/env bash
# Builds the program, the stand-ins in stubs/ and the tests, then runs the tests under Mono in Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/RpaRobotSimulator.Tests -c Release --nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/RpaRobotSimulator.Tests/bin/Release/net48/RpaRobotSimulator.Tests.dll -noshadow -noappdomain
