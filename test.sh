#!/usr/bin/env bash
# Builds everything (the scanner stand-in included) and runs the tests.
set -euo pipefail
cd "$(dirname "$0")"
dotnet test Everest.slnx
