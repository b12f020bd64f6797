#!/usr/bin/env bash
# Builds CytaNia Sidebar and starts it under Mono with the stand-ins from stubs/.
# Arguments go to the program (a .cwgf or .cwgp file to install).
set -e
here="$(cd "$(dirname "$0")" && pwd)"
dotnet build "$here/src/Sidebar.csproj" -nologo -v q
. "$here/stubs/env.sh"
exec mono "$here/src/bin/Debug/net48/Sidebar.exe" "$@"
