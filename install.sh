#!/usr/bin/env bash
# Builds everything and installs the engine into /usr/local/bin/everestengine, the folder its
# code reads and writes: the programs and libraries with their .config files, Settings.xml and
# DefaultParameters.xml (kept when already there), the web library, the scanner stand-in and,
# when none is there, a self-signed HTTPS certificate. The guardian goes into guardian/ with a
# native EverestEngine.exe beside it: the engine bundled with Mono by mkbundle, so that its
# process is named EverestEngine.
set -euo pipefail
cd "$(dirname "$0")"
dest=/usr/local/bin/everestengine
dotnet build -c Release -v quiet -nologo Everest.slnx >/dev/null
make -s -C stubs
mkdir -p "$dest/Certificates"
shopt -s nullglob
for out in Eldalix.EverestAPI/bin/Release/net48 Eldalix.EverestGuardian/bin/Release/net48 web/bin/Release/net48; do
  cp "$out"/*.exe "$out"/*.dll "$out"/*.config "$dest"/
done
cp stubs/build/Interface.dylib "$dest"/
for f in Settings.xml DefaultParameters.xml; do
  [ -e "$dest/$f" ] || cp Eldalix.EverestAPI/config/$f "$dest"/
done
if [ ! -e "$dest/Certificates/everestengine2.pfx" ]; then
  tmp=$(mktemp -d)
  openssl req -x509 -newkey rsa:2048 -nodes -days 825 -subj "/CN=localhost" -keyout "$tmp/key.pem" -out "$tmp/cert.pem" 2>/dev/null
  openssl pkcs12 -export -inkey "$tmp/key.pem" -in "$tmp/cert.pem" -out "$dest/Certificates/everestengine2.pfx" -passout pass:CERTIFICATE_PASSWORD_PLACEHOLDER \
    -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1
  rm -rf "$tmp"
fi
guardian=$dest/guardian
mkdir -p "$guardian"
cp "$dest"/EverestGuardian.exe "$dest"/EverestGuardian.exe.config "$guardian"/
# The bundle carries Mono's own config, with the interface library's dllmaps added.
sed '/<\/configuration>/d' /etc/mono/config > "$guardian/mono.config"
grep '<dllmap' "$dest/Eldalix.VisionAPI.dll.config" >> "$guardian/mono.config"
echo '</configuration>' >> "$guardian/mono.config"
(cd "$dest" && mkbundle --simple --machine-config /etc/mono/4.5/machine.config --config "$guardian/mono.config" \
  -L "$dest" -o "$guardian/EverestEngine.exe" EverestEngine.exe >/dev/null)
