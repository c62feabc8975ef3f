#!/usr/bin/env bash
# Builds if needed and starts the program with its stand-ins (see README): the web site on
# 127.0.0.1 reached as http_proxy, the browser engine and the registry value. The save file is
# kept in the folder this is started from. The site stops when the window closes.
set -e
here=$(cd "$(dirname "$0")" && pwd)
port=${SITE_PORT:-8642}
dotnet build "$here/src" -v q -nologo >/dev/null
dotnet build "$here/stubs/site" -v q -nologo >/dev/null
mono "$here/stubs/site/bin/Debug/net48/SiteServer.exe" "$port" > "${SITE_LOG:-/tmp/site.log}" 2>&1 &
site=$!
trap 'kill $site' EXIT
sleep 1
http_proxy=http://127.0.0.1:$port MONO_BROWSER_ENGINE=webkit MONO_REGISTRY_PATH="$here/stubs/registry" \
	mono "$here/src/bin/Debug/net48/TosMapViewer.exe"
