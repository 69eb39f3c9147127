#!/usr/bin/env bash
# Installs the engine and the guardian (install.sh) and starts the guardian service with
# mono-service from its folder. Stop it with: kill "$(cat /tmp/EverestGuardian.lock)"
set -euo pipefail
bash "$(dirname "$0")/install.sh"
guardian=/usr/local/bin/everestengine/guardian
cd "$guardian"
export LD_LIBRARY_PATH=/usr/local/bin/everestengine MONO_IOMAP=all
exec mono-service -l:/tmp/EverestGuardian.lock EverestGuardian.exe
