#!/usr/bin/env bash
# Starts the example: builds it, starts the SQL Server stand-in beside it on a loopback port with
# example/data.sql's departments and users, and opens the window (under Xvfb when there is no display).
set -u
cd "$(dirname "$0")/.."
OUT=$(pwd)/out; mkdir -p "$OUT"
dotnet build example/Example.csproj -c Release -o "$OUT/example" -nologo -v q || exit 1
dotnet build stubs/servers/SqlServer/SqlServer.csproj -c Release -o "$OUT/sqlserver" -nologo -v q || exit 1
export MONO_IOMAP=all
PORT=${EXAMPLE_SQL_PORT:-14331}
# A fresh database each time: the schema, then the example's departments and users.
rm -f "$OUT/example.db"
cat src/galleDex/MSSQLTables/schema.sql example/data.sql >"$OUT/example.sql"
mono "$OUT/sqlserver/SqlServer.exe" "$PORT" "$OUT/example.sql" "$OUT/example.db" >"$OUT/example-sql.log" 2>&1 &
SQL=$!
trap 'kill $SQL 2>/dev/null' EXIT
sleep 2
CON="Data Source=127.0.0.1,$PORT;Initial Catalog=qoData;User ID=sa;Password=example;pooling=false"
if [ -n "${DISPLAY:-}" ]; then mono "$OUT/example/Example.exe" "$CON" "$@"
else xvfb-run -a mono "$OUT/example/Example.exe" "$CON" "$@"; fi
