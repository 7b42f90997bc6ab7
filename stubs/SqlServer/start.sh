#!/usr/bin/env bash
# Starts what the data layer talks to on this machine (see Program.cs, the SQL Server stand-in):
# PostgreSQL from Debian's packages (installed if missing), its login and a fresh database from
# settings.conf with the schema in Database/*.sql, then the stand-in in the background.
# Run again, it reloads the schema and restarts the stand-in.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
root="$(cd "$here/../.." && pwd)"
source "$here/settings.conf"

pgbin="$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -n 1)"
if [ -z "$pgbin" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends postgresql
  pgbin="$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)"
fi

# PostgreSQL refuses to run as root: as root, it runs as the postgres user the package made.
as_pg() { if [ "$(id -u)" = 0 ]; then (cd / && runuser -u postgres -- "$@"); else "$@"; fi; }
if ! as_pg "$pgbin/pg_ctl" -D "$PG_DATA" status >/dev/null 2>&1; then
  if [ ! -f "$PG_DATA/PG_VERSION" ]; then
    mkdir -p "$PG_DATA"
    [ "$(id -u)" = 0 ] && chown postgres: "$PG_DATA"
    as_pg "$pgbin/initdb" -D "$PG_DATA" -U postgres --auth-local=trust --auth-host=scram-sha-256 >/dev/null
  fi
  as_pg "$pgbin/pg_ctl" -D "$PG_DATA" -l "$PG_DATA/server.log" -w \
    -o "-p $PG_PORT -c listen_addresses=$PG_HOST -k $PG_DATA" start >/dev/null
fi

psql_admin() { as_pg psql -X -q -v ON_ERROR_STOP=1 -h "$PG_DATA" -p "$PG_PORT" -U postgres "$@"; }
psql_admin -d postgres -v user="$PG_USER" -v password="$PG_PASSWORD" -v db="$PG_DATABASE" <<'SQL'
SET client_min_messages = warning;
SELECT format('CREATE ROLE %I LOGIN', :'user') WHERE NOT EXISTS (SELECT FROM pg_roles WHERE rolname = :'user') \gexec
ALTER ROLE :"user" PASSWORD :'password';
DROP DATABASE IF EXISTS :"db" WITH (FORCE);
CREATE DATABASE :"db" OWNER :"user";
SQL
for f in "$root"/Database/*.sql; do
  PGPASSWORD="$PG_PASSWORD" PGOPTIONS="-c client_min_messages=warning" psql -X -q -v ON_ERROR_STOP=1 -h "$PG_HOST" -p "$PG_PORT" -U "$PG_USER" -d "$PG_DATABASE" -f "$f"
done

dotnet build "$here/SqlServer.csproj" -v q -nologo -o "$here/bin/out" >/dev/null
pidfile="$PG_DATA/stand-in.pid"
if [ -f "$pidfile" ] && kill -0 "$(cat "$pidfile")" 2>/dev/null; then
  kill "$(cat "$pidfile")"
  while kill -0 "$(cat "$pidfile")" 2>/dev/null; do sleep 0.2; done
fi
nohup dotnet "$here/bin/out/SqlServerStandIn.dll" "$here/settings.conf" </dev/null >"$PG_DATA/stand-in.log" 2>&1 &
echo $! >"$pidfile"
for _ in $(seq 1 100); do
  if (exec 3<>"/dev/tcp/$LISTEN/$PORT") 2>/dev/null; then
    echo "PostgreSQL on $PG_HOST:$PG_PORT, SQL Server stand-in on $LISTEN,$PORT (log: $PG_DATA/stand-in.log)"
    exit 0
  fi
  sleep 0.2
done
echo "the SQL Server stand-in did not start; see $PG_DATA/stand-in.log" >&2
exit 1
