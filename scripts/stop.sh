#!/bin/bash
# Stops what start.sh started: the processes whose pids are in .run/.
set -e
cd "$(dirname "$0")/.."
RUN=$PWD/.run

for name in nginx fastcgi; do
  f=$RUN/$name.pid
  [ -f "$f" ] || continue
  pid=$(cat "$f")
  if [ -n "$pid" ] && kill -0 "$pid" 2>/dev/null; then
    kill "$pid"
    for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    kill -9 "$pid" 2>/dev/null || true
  fi
  rm -f "$f"
done

PGDIR=$(cat "$RUN/pgdir" 2>/dev/null || true)
if [ -n "$PGDIR" ] && [ -f "$PGDIR/postmaster.pid" ]; then
  PGBIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
  (cd /tmp && runuser -u postgres -- "$PGBIN/pg_ctl" -D "$PGDIR" stop -m fast -s) || true
fi
