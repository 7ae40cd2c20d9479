#!/bin/bash
# Builds the app, starts PostgreSQL, the Mono FastCGI host and nginx.
# Usage: scripts/start.sh [--fresh]   (--fresh drops and reloads database erp)
set -e
cd "$(dirname "$0")/.."
ROOT=$PWD
RUN=$ROOT/.run
SRC=$ROOT/src
FRESH=0
[ "$1" = "--fresh" ] && FRESH=1

bash scripts/setup.sh
bash scripts/stop.sh
mkdir -p "$RUN"

dotnet build src/Web.csproj -nologo -v q

# PostgreSQL
PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
as_pg() { (cd /tmp && runuser -u postgres -- "$@"); }
PGDIR=$(cat "$RUN/pgdir" 2>/dev/null || true)
if [ -z "$PGDIR" ] || [ ! -f "$PGDIR/PG_VERSION" ]; then
  PGDIR=$(mktemp -d /tmp/erp-pg.XXXXXX)
  chown postgres: "$PGDIR"
  as_pg "$PGBIN/initdb" -D "$PGDIR" -U postgres --auth=trust -E UTF8 >/dev/null
  echo "$PGDIR" > "$RUN/pgdir"
fi
as_pg "$PGBIN/pg_ctl" -D "$PGDIR" -l "$PGDIR/postgres.log" -w -s \
  -o "-h 127.0.0.1 -p 5433 -k $PGDIR" start
for _ in $(seq 60); do
  "$PGBIN/pg_isready" -q -h 127.0.0.1 -p 5433 && break
  sleep 1
done
"$PGBIN/pg_isready" -q -h 127.0.0.1 -p 5433

PSQL=("$PGBIN/psql" -h 127.0.0.1 -p 5433 -U postgres -q -v ON_ERROR_STOP=1)
[ $FRESH = 1 ] && "${PSQL[@]}" -d postgres -c "DROP DATABASE IF EXISTS erp WITH (FORCE)"
if [ -z "$("${PSQL[@]}" -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = 'erp'")" ]; then
  "${PSQL[@]}" -d postgres -c "CREATE DATABASE erp"
  for f in stubs/sqlserver-compat.sql stubs/platform.sql src/App_Data/schema.sql src/App_Data/seed.sql; do
    [ -f "$f" ] || continue
    echo "loading $f"
    "${PSQL[@]}" -d erp -f "$f"
  done
fi

# Mono FastCGI host
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$SRC"/ /socket=tcp:127.0.0.1:9000 > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"

# nginx
mkdir -p "$RUN/nginx-tmp"
cat > "$RUN/nginx.conf" <<CONF
user root;
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 256; }
http {
  access_log $RUN/nginx-access.log;
  client_body_temp_path $RUN/nginx-tmp/client_body;
  proxy_temp_path $RUN/nginx-tmp/proxy;
  fastcgi_temp_path $RUN/nginx-tmp/fastcgi;
  uwsgi_temp_path $RUN/nginx-tmp/uwsgi;
  scgi_temp_path $RUN/nginx-tmp/scgi;
  server {
    listen 127.0.0.1:8080;
    root $SRC;
    index Default.aspx default.aspx;
    location / {
      fastcgi_pass 127.0.0.1:9000;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_read_timeout 300;
    }
  }
}
CONF
nginx -p "$RUN" -e "$RUN/nginx-error.log" -c "$RUN/nginx.conf"

# Wait for the host (Mono compiles pages on the first request).
code=000
for _ in $(seq 120); do
  code=$(curl -s -o /dev/null -m 120 -w '%{http_code}' http://127.0.0.1:8080/ || true)
  case $code in 000|502|504) sleep 1 ;; *) break ;; esac
done
case $code in 000|502|504) echo "host did not answer (see .run/fastcgi.log)" >&2; exit 1 ;; esac

echo "Running. Pages:"
for p in CableSpecImport/XLBJD_WBBJDMX_MRDYWHList.aspx Records/XLBJD_WBBJDMX_BBPPGZWHList.aspx \
         Records/XLJGB_PLDRQuery.aspx Records/XLBJD_BJLRQuery.aspx Records/XLBJDInfo.aspx; do
  [ -f "src/$p" ] || continue
  case $p in Records/XLBJDInfo.aspx) p="$p?XLXSBJD_BJDID=<id>" ;; esac
  echo "  http://127.0.0.1:8080/$p"
done
