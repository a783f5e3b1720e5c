#!/usr/bin/env bash
# One command: the server stand-in, then the game; the server stops when the game ends.
# usage: bash start/run.sh [DATA_FOLDER] [SCENE] [--scene-data KEY=VALUE]... < input-lines   (PORT=18080 by default)
set -eu
cd "$(dirname "$0")/.."
port=${PORT:-18080}
for project in stubs/GameServer/GameServer.csproj start/Start.csproj; do dotnet build "$project" -nologo -v q -clp:ErrorsOnly >&2; done
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$port" stubs/GameServer/data >&2 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null; do sleep 0.2; done
dotnet start/bin/Debug/net10.0/start.dll --server "http://127.0.0.1:$port/" --data "${1:-data}" --scene "${2:-Scene_StartRoomStart}" "${@:3}"
