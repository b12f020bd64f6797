#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono and Xvfb with a settings
# folder of their own. Ends with "N passed, N failed"; exits non-zero when the build or a test fails.
set -uo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
dotnet build "$here/tests/Sidebar.Tests.csproj" -nologo -v q || exit 1
. "$here/stubs/env.sh"

packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')"
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
home="$(mktemp -d)"
out="$home/xunit.out"

HOME="$home" XDG_CONFIG_HOME="$home/.config" xvfb-run -a mono "$runner" "$here/tests/bin/Debug/net48/Sidebar.Tests.dll" 2>&1 | tee "$out"
status=${PIPESTATUS[0]}

summary="$(grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$out" | tail -1)"
rm -rf "$home"
if [ -z "$summary" ]; then
    echo "0 passed, 1 failed"
    exit 1
fi
read -r total errors failed skipped <<< "$(echo "$summary" | grep -oE '[0-9]+' | tr '\n' ' ')"
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
