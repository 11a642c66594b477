#!/usr/bin/env bash
# Builds and starts the stand-in server (stubs/Server) and the program; under Xvfb when there is no display.
set -e
cd "$(dirname "$0")"
dotnet build src/MarketClient.csproj -v q -nologo
dotnet build stubs/Server -v q -nologo
mono stubs/Server/bin/Debug/net48/StandInServer.exe 18765 &
server=$!
trap 'kill $server' EXIT
if [ -n "$DISPLAY" ]; then MONO_IOMAP=all mono src/bin/Debug/net48/MarketClient.exe
else MONO_IOMAP=all xvfb-run -a mono src/bin/Debug/net48/MarketClient.exe; fi
