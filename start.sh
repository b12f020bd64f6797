#!/usr/bin/env bash
# Builds CytaNia Sidebar and starts it under Mono with the stand-ins from stubs/.
# Arguments go to the program (a .cwgf or .cwgp file to install).
# The program's web requests (the update check, news feeds) go through http_proxy to the web
# server stand-in, which serves the files of $SIDEBAR_WEB_ROOT (default: stubs/www) by path.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
dotnet build "$here/src/Sidebar.csproj" -nologo -v q
. "$here/stubs/env.sh"

port="${SIDEBAR_WEB_PORT:-8765}"
python3 "$here/stubs/webserver.py" "${SIDEBAR_WEB_ROOT:-$here/stubs/www}" "$port" &
server=$!
trap 'kill $server' EXIT
export http_proxy="http://127.0.0.1:$port"

mono "$here/src/bin/Debug/net48/Sidebar.exe" "$@"
