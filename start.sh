#!/usr/bin/env bash
# Builds the parts, copies them into web/bin and serves web/ with Apache httpd and mod_mono in the
# foreground on http://127.0.0.1:${PORT:-8417}/ (needs: apache2 libapache2-mod-mono mono-apache-server4
# mono-complete libgdiplus fonts-dejavu-core). Run as root; httpd serves as www-data.
set -e
cd "$(dirname "$0")"
dotnet build Barcodes.slnx -c Release
mkdir -p web/bin
for part in 001_BarcodeImaging 002_Barcodes 003_Barcodes; do
  cp "$part"/bin/Release/net48/*.dll web/bin/ 2>/dev/null || true
done
export WEB="$PWD/web" PORT="${PORT:-8417}" RUN="$(mktemp -d /tmp/barcodes-httpd.XXXXXX)"
chown www-data "$RUN"
chmod -R a+rX web
mkdir -p /var/www/.mono && chown www-data /var/www/.mono
exec apache2 -f "$WEB/httpd.conf" -DFOREGROUND
