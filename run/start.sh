#!/usr/bin/env bash
# Starts the game server stand-in on loopback (unless GAME_SERVER=off), then the game in the host example;
# typed commands come from stdin.
set -u
cd "$(dirname "$0")/.."
export GAME_SERVER_URL="${GAME_SERVER_URL:-http://127.0.0.1:5080/}"
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >&2 || exit 1
dotnet build run/Run.csproj -v q -nologo >&2 || exit 1
if [ "${GAME_SERVER:-on}" != off ]; then
    dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$GAME_SERVER_URL" >&2 &
    server=$!
    trap 'kill $server 2>/dev/null' EXIT
    sleep 1
fi
dotnet run/bin/Debug/net10.0/Run.dll
