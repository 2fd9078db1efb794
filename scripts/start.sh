#!/usr/bin/env bash
# Starts the site: builds it, creates the SQLite database from the shipped schema when absent, then runs
# fastcgi-mono-server4 behind nginx, both on 127.0.0.1, in the foreground; Ctrl+C (or SIGTERM) stops both.
#   PORT      HTTP port (default 8080); the FastCGI backend listens on PORT+1000 (FCGI_PORT)
#   WEB_ROOT  the web root to serve (default alrevan)
#   NO_BUILD  set to skip the build
set -euo pipefail
here="$(cd "$(dirname "$0")/.." && pwd)"
PORT="${PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-$((PORT + 1000))}"
WEB_ROOT="$(cd "${WEB_ROOT:-$here/alrevan}" && pwd)"
RUN="${RUN_DIR:-$here/.run/$PORT}"

[ -n "${NO_BUILD:-}" ] || dotnet build "$here/alrevan/alrevan.csproj" -nologo -v q
if [ ! -f "$WEB_ROOT/App_Data/alrevan.db" ]; then
  sqlite3 "$WEB_ROOT/App_Data/alrevan.db" < "$WEB_ROOT/App_Data/alrevan.sql"
fi

mkdir -p "$RUN"
sed -e "s|@RUN@|$RUN|g; s|@PORT@|$PORT|g; s|@FCGI_PORT@|$FCGI_PORT|g; s|@ROOT@|$WEB_ROOT|g" \
  "$here/scripts/nginx.conf" > "$RUN/nginx.conf"

export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$WEB_ROOT" /socket=tcp:127.0.0.1:"$FCGI_PORT" /loglevels=Standard &
mono_pid=$!
nginx -c "$RUN/nginx.conf" -p "$RUN" &
nginx_pid=$!
stop() { kill "$nginx_pid" "$mono_pid" 2>/dev/null || true; wait 2>/dev/null || true; }
trap stop EXIT
trap 'exit 0' INT TERM
echo "alrevan: http://127.0.0.1:$PORT/ (Ctrl+C stops it)"
wait -n "$mono_pid" "$nginx_pid"
