#!/usr/bin/env bash
# Builds if needed, starts the Torrovio server stand-in in the background, then the simulator
# (pass /basic for the basic window). The stand-in stops when the window closes.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src -c Release --nologo -v q
dotnet build stubs/TorrovioServer -c Release --nologo -v q
mono stubs/TorrovioServer/bin/Release/net48/TorrovioServer.exe < /dev/null &
server=$!
trap 'kill $server' EXIT
sleep 2
mono src/bin/Release/net48/RpaRobotSimulator.exe "$@"
