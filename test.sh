#!/bin/bash
# Builds everything and runs the tests under Mono and Xvfb, then prints "N passed, N failed".
# The tests get a fresh HOME and registry of their own, so no real registry is touched.
cd "$(dirname "$0")"
dotnet build Parts.sln -nologo -v q || exit 1
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT
mkdir -p "$tmp/home" "$tmp/registry"
HOME="$tmp/home" MONO_REGISTRY_PATH="$tmp/registry" MONO_IOMAP=all \
    xvfb-run -a -s "-screen 0 800x480x24" \
    mono tests/bin/Debug/xunit.console.exe tests/bin/Debug/Tests.dll -appdomains denied -parallel none -xml "$tmp/results.xml"
code=$?
line=$(grep -o '<assembly [^>]*>' "$tmp/results.xml" 2>/dev/null)
passed=$(echo "$line" | sed -n 's/.* passed="\([0-9]*\)".*/\1/p')
failed=$(echo "$line" | sed -n 's/.* failed="\([0-9]*\)".*/\1/p')
echo "${passed:-0} passed, ${failed:-0} failed"
[ "$code" = 0 ] && [ -n "$passed" ] && [ "${failed:-1}" = 0 ]
