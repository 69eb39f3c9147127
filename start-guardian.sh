#!/usr/bin/env bash
# Installs the engine (install.sh), gives the guardian's folder a native EverestEngine.exe (the
# engine bundled with Mono by mkbundle, so that its process is named EverestEngine) and starts
# the guardian service with mono-service. Stop it with: kill "$(cat /tmp/EverestGuardian.lock)"
set -euo pipefail
bash "$(dirname "$0")/install.sh"
dest=/usr/local/bin/everestengine
guardian=$dest/guardian
mkdir -p "$guardian"
cp "$dest"/EverestGuardian.exe "$dest"/EverestGuardian.exe.config "$guardian"/
# The bundle carries Mono's own config, with the interface library's dllmaps added.
sed '/<\/configuration>/d' /etc/mono/config > "$guardian/mono.config"
grep '<dllmap' "$dest/Eldalix.VisionAPI.dll.config" >> "$guardian/mono.config"
echo '</configuration>' >> "$guardian/mono.config"
(cd "$dest" && mkbundle --simple --machine-config /etc/mono/4.5/machine.config --config "$guardian/mono.config" \
  -L "$dest" -o "$guardian/EverestEngine.exe" EverestEngine.exe >/dev/null)
cd "$guardian"
export LD_LIBRARY_PATH=$dest MONO_IOMAP=all
exec mono-service -l:/tmp/EverestGuardian.lock EverestGuardian.exe
