#!/bin/bash
# Starts the game: builds it, builds the patch (the editor's part) into .run/, starts the server stand-in
# on 127.0.0.1:8080 serving it, then plays from the Patch scene with its files under DATA (default
# .run/data). Commands are read from standard input (see README.md).
set -e
cd "$(dirname "$0")/.."
DATA=${1:-.run/data}
dotnet build host -nologo -v q >/dev/null
dotnet build stubs/Server -nologo -v q >/dev/null
dotnet host/bin/Debug/net10.0/Host.dll build-patch .run
dotnet stubs/Server/bin/Debug/net10.0/Server.dll --patch .run/patch &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for i in $(seq 50); do (echo >/dev/tcp/127.0.0.1/8080) 2>/dev/null && break; sleep 0.2; done
dotnet host/bin/Debug/net10.0/Host.dll play "$DATA"
