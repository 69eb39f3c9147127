#!/usr/bin/env bash
# Builds everything and installs it into /usr/local/bin/everestengine (install.sh, which also
# builds the scanner stand-in), then runs the tests, the engine's under Mono from that folder.
set -euo pipefail
cd "$(dirname "$0")"
bash install.sh
export LD_LIBRARY_PATH=/usr/local/bin/everestengine
dotnet test Everest.slnx
