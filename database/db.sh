#!/usr/bin/env bash
# Starts or stops the project's own PostgreSQL 15 + orafce cluster (stands in for the Oracle database)
# on 127.0.0.1:54329 with a fresh database `evrilio` loaded from schema.sql, and memcached on 127.0.0.1:11299 (emptied when
# it runs already).
# Usage: database/db.sh start|stop
set -euo pipefail
cd "$(dirname "$0")"
PORT="${EVRILIO_DB_PORT:-54329}"
MC_PORT=11299
BIN=/usr/lib/postgresql/15/bin
DIR="${EVRILIO_DB_DIR:-/tmp/evrilio-db-$(pwd | md5sum | cut -c1-8)}"
PGDATA="$DIR/data"
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
psql_su() { as_pg env PGOPTIONS="-c client_min_messages=warning" "$BIN/psql" -X -q -v ON_ERROR_STOP=1 -h "$DIR" -p "$PORT" -U postgres "$@"; }

start() {
  mkdir -p "$DIR"
  [ "$(id -u)" = 0 ] && chown postgres "$DIR"
  if [ ! -f "$PGDATA/PG_VERSION" ]; then
    as_pg "$BIN/initdb" -D "$PGDATA" -U postgres --auth-local=trust --auth-host=scram-sha-256 -E UTF8 --locale=C.UTF-8 >/dev/null
  fi
  if ! as_pg "$BIN/pg_ctl" -D "$PGDATA" status >/dev/null 2>&1; then
    as_pg "$BIN/pg_ctl" -D "$PGDATA" -l "$DIR/server.log" -w -o "-c listen_addresses=127.0.0.1 -p $PORT -k $DIR" start >/dev/null
  fi
  psql_su -d postgres <<SQL
DROP DATABASE IF EXISTS evrilio WITH (FORCE);
DO \$\$ BEGIN IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'evrilio') THEN CREATE ROLE evrilio LOGIN PASSWORD 'evrilio'; END IF; END \$\$;
CREATE DATABASE evrilio OWNER evrilio;
SQL
  psql_su -d evrilio -c "CREATE EXTENSION orafce" \
    -c "ALTER DATABASE evrilio SET search_path = \"\$user\", public, oracle" \
    -c "GRANT ALL ON SCHEMA public TO evrilio"
  psql_su -d evrilio -f - <schema.sql >/dev/null
  if ! (exec 3<>/dev/tcp/127.0.0.1/$MC_PORT) 2>/dev/null; then
    memcached -d -l 127.0.0.1 -p "$MC_PORT" -U 0 -u "$(id -un)" -P "$DIR/memcached.pid"
  else
    # The database is loaded afresh: the program's cache of the old one goes too.
    (exec 3<>/dev/tcp/127.0.0.1/$MC_PORT; printf 'flush_all\r\nquit\r\n' >&3; cat <&3 >/dev/null)
  fi
}

stop() {
  if [ -f "$DIR/memcached.pid" ]; then kill "$(cat "$DIR/memcached.pid")" 2>/dev/null || true; rm -f "$DIR/memcached.pid"; fi
  if [ -f "$PGDATA/PG_VERSION" ]; then as_pg "$BIN/pg_ctl" -D "$PGDATA" -m fast stop >/dev/null 2>&1 || true; fi
}

case "${1:-}" in
  start) start ;;
  stop) stop ;;
  *) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
