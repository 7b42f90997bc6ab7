#!/usr/bin/env bash
# Starts the PC web service stand-in (Program.cs) in the background on the database that
# stubs/SqlServer/start.sh started, loading the sample data (Database/sample/*.sql) first when the
# database has no company SB (the sample company) yet. An argument replaces the address of PcService.exe.config.
# Run again, it restarts the stand-in. Log and pid: $PG_DATA/pcservice.log, $PG_DATA/pcservice.pid.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
root="$(cd "$here/../.." && pwd)"
source "$root/stubs/SqlServer/settings.conf"
export PGPASSWORD="$PG_PASSWORD"
psql_db() { psql -X -q -v ON_ERROR_STOP=1 -h "$PG_HOST" -p "$PG_PORT" -U "$PG_USER" -d "$PG_DATABASE" "$@"; }

if [ "$(psql_db -tAc "SELECT count(*) FROM \"Company\" WHERE \"Code\" = 'SB'")" = 0 ]; then
  for f in "$root"/Database/sample/*.sql; do psql_db -f "$f"; done
  echo "sample data loaded"
fi

dotnet build "$here/PcService.csproj" -v q -nologo >/dev/null
pidfile="$PG_DATA/pcservice.pid"
if [ -f "$pidfile" ] && kill -0 "$(cat "$pidfile")" 2>/dev/null; then
  kill "$(cat "$pidfile")"
  while kill -0 "$(cat "$pidfile")" 2>/dev/null; do sleep 0.2; done
fi
cd "$here/bin/Debug/net48"
nohup mono PcService.exe "$@" </dev/null >"$PG_DATA/pcservice.log" 2>&1 &
echo $! >"$pidfile"
for _ in $(seq 1 100); do
  if grep -q "stand-in on" "$PG_DATA/pcservice.log"; then
    cat "$PG_DATA/pcservice.log"
    exit 0
  fi
  kill -0 "$(cat "$pidfile")" 2>/dev/null || break
  sleep 0.2
done
echo "the PC web service stand-in did not start; see $PG_DATA/pcservice.log" >&2
exit 1
