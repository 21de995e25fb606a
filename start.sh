#!/usr/bin/env bash
# Builds the portal and serves site/ on 127.0.0.1 through fastcgi-mono-server4 behind nginx.
# Settings: TIMETRACK_PORT (default 8080); TIMETRACK_SITE (default ./site; another folder is served as a fresh copy of site/);
# TIMETRACK_NOBUILD=1 skips the build; TIMETRACK_KEEPLOGS=1 keeps the scratch folder with the logs.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
port="${TIMETRACK_PORT:-8080}"
site="$(cd "${TIMETRACK_SITE:-$root/site}" && pwd)"
fcgi=$((port + 1000))
scratch="$(mktemp -d /tmp/timetrack.XXXXXX)"
chmod 711 "$scratch"  # nginx workers (nobody) keep large request bodies there

if [ "${TIMETRACK_NOBUILD:-}" != "1" ]; then
  dotnet build "$root/TimeTrack.csproj" -v q -nologo -clp:NoSummary
fi
# The masters' alerts (SweetAlert2) come from npm into site/node_modules.
(cd "$root/site" && npm install --no-audit --no-fund --loglevel=error >&2)

# A site folder other than site/ (a test's fresh copy) gets site/'s current files.
if [ "$site" != "$root/site" ]; then cp -r "$root/site/." "$site/"; rm -f "$site/AppDatabase.txt"; fi

# PostgreSQL does the SQL Server stand-in's work.
if ! pg_isready -q -h 127.0.0.1; then
  pg_ctlcluster 15 main start
  for _ in $(seq 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
fi

mkdir -p "$scratch/logs"
cat > "$scratch/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid $scratch/nginx.pid;
error_log $scratch/logs/error.log;
events { worker_connections 64; }
http {
  access_log $scratch/logs/access.log;
  client_max_body_size 50m;
  charset utf-8;  # Mono sends text/html without a charset; the pages are UTF-8
  client_body_temp_path $scratch/body;
  fastcgi_temp_path $scratch/fastcgi;
  proxy_temp_path $scratch/proxy;
  uwsgi_temp_path $scratch/uwsgi;
  scgi_temp_path $scratch/scgi;
  server {
    listen 127.0.0.1:$port;
    root $site;
    location = / { return 302 /Common/FormLogin.aspx; }
    location / {
      index Default.aspx;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$fcgi;
    }
  }
}
CONF

cleanup() { kill "$fpid" "$npid" 2>/dev/null || true; wait 2>/dev/null || true; [ -n "${TIMETRACK_KEEPLOGS:-}" ] || rm -rf "$scratch"; }
trap cleanup EXIT INT TERM
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fcgi /printlog=false > "$scratch/logs/fastcgi.log" 2>&1 &
fpid=$!
nginx -c "$scratch/nginx.conf" &
npid=$!
for _ in $(seq 120); do (exec 3<>/dev/tcp/127.0.0.1/$fcgi) 2>/dev/null && break; sleep 1; done
echo "TimeTrack portal: http://127.0.0.1:$port/"
wait -n "$fpid" "$npid"
