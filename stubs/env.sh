# Sourced by start.sh and test.sh: how the program runs on Linux under Mono.
# - MONO_IOMAP lets managed file I/O take the program's backslash paths.
# - The stand-ins in this folder come first on PATH.
# - On a machine whose zone is plain UTC, Mono's list of time zones holds no zone equal to the
#   local one, so a named zone that is UTC all year is set; a user's own TZ is left alone.
stubs="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
export MONO_IOMAP=all
export PATH="$stubs:$PATH"
export SIDEBAR_STUB_LOG="${SIDEBAR_STUB_LOG:-${TMPDIR:-/tmp}/sidebar-stubs.log}"
if [ -z "${TZ:-}" ] && [ "$(date +%Z)" = UTC ]; then
    export TZ=Atlantic/Reykjavik
fi

# Native stand-ins, built from their C source here and loaded by Mono from LD_LIBRARY_PATH.
mkdir -p "$stubs/bin"
for source in "$stubs"/*.c; do
    library="$stubs/bin/lib$(basename "$source" .c).so"
    if [ ! -e "$library" ] || [ "$source" -nt "$library" ]; then
        gcc -shared -fPIC -O2 -o "$library" "$source" || return 1
    fi
done
export LD_LIBRARY_PATH="$stubs/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
