#!/usr/bin/env bash
# Installs the engine (install.sh) and runs it under Mono from its install folder.
set -euo pipefail
bash "$(dirname "$0")/install.sh"
cd /usr/local/bin/everestengine
export LD_LIBRARY_PATH=/usr/local/bin/everestengine MONO_IOMAP=all
exec mono EverestEngine.exe
