#!/usr/bin/env bash
# Builds the plug-in, its host stand-in, the sketch/solid service stand-in, the example host and the tests, runs the
# tests under Mono and Xvfb, and ends with the line 'N passed, N failed'.
set -o pipefail
cd "$(dirname "$0")"
rm -rf TestResults
dotnet build tests/Peldatro.Plugin.Tests/Peldatro.Plugin.Tests.csproj &&
  dotnet build stubs/SketchService/SketchService.csproj &&
  dotnet build stubs/Host/Host.csproj &&
  xvfb-run -a dotnet test tests/Peldatro.Plugin.Tests/Peldatro.Plugin.Tests.csproj --no-build \
    --logger "trx;LogFileName=results.trx" --results-directory TestResults
rc=$?
if [ ! -f TestResults/results.trx ]; then
  echo "0 passed, 1 failed"
  exit 1
fi
c=$(grep -o '<Counters [^>]*>' TestResults/results.trx)
get() { sed -E "s/.* $1=\"([0-9]+)\".*/\1/" <<<"$c"; }
echo "$(get passed) passed, $(( $(get failed) + $(get error) + $(get timeout) + $(get aborted) )) failed"
exit $rc
