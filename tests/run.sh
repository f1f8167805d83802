#!/usr/bin/env bash
# The test command: installs what a new machine lacks, builds, starts the host servers on
# loopback ports, runs every test under Mono and Xvfb, stops the servers and ends with
# the line "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
ROOT=$(pwd)
OUT=$ROOT/out
mkdir -p "$OUT"

need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb xauth"
/usr/bin/python3 -c "import pyftpdlib" 2>/dev/null || need="$need python3-pyftpdlib"
if [ -n "$need" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >"$OUT/apt.log" 2>&1 \
    || { echo "install failed: $need"; echo "0 passed, 1 failed"; exit 1; }
fi

build() { dotnet build "$1" -c Release -o "$2" -nologo -v q >"$OUT/build-$(basename "$2").log" 2>&1 \
  || { cat "$OUT/build-$(basename "$2").log" | grep -E "error" | sort -u | head -50; echo "0 passed, 1 failed"; exit 1; }; }
build tests/Tests.csproj "$OUT/tests"
# Mono can finish a socket read on a wait handle its caller has already closed, and FluentFTP's
# net45 build reads that way (BeginRead, AsyncWaitHandle.WaitOne, Close): now and then the run
# dies or the socket stalls. The tests take the netstandard2.0 build of the same version, which
# reads with a plain Stream.Read.
PKGS=${NUGET_PACKAGES:-$HOME/.nuget/packages}
cp "$PKGS/fluentftp/33.0.3/lib/netstandard2.0/FluentFTP.dll" "$OUT/tests/"
build stubs/servers/SqlServer/SqlServer.csproj "$OUT/sqlserver"
build stubs/servers/MessageServer/MessageServer.csproj "$OUT/msgserver"
build stubs/servers/SiteServer/SiteServer.csproj "$OUT/siteserver"

export MONO_IOMAP=all
export TEST_SQL_PORT=${TEST_SQL_PORT:-14330} TEST_MSG_PORT=${TEST_MSG_PORT:-14521}
export TEST_SITE_PORT=${TEST_SITE_PORT:-18080} TEST_FTP_PORT=${TEST_FTP_PORT:-2121}
export TEST_FTP_USER=tester TEST_FTP_PWD=secret
SQLCON="Data Source=127.0.0.1,$TEST_SQL_PORT;Initial Catalog=qoData;User ID=sa;Password=test;pooling=false"
pids=()
stop() { for p in "${pids[@]}"; do kill "$p" 2>/dev/null; done; wait 2>/dev/null; }
trap stop EXIT

# The SQL Server stand-in, from the schema that ships beside MSSQLTables.
rm -f "$OUT/central.db"
mono "$OUT/sqlserver/SqlServer.exe" "$TEST_SQL_PORT" src/galleDex/MSSQLTables/schema.sql "$OUT/central.db" >"$OUT/sqlserver.log" 2>&1 &
pids+=($!)
# The message server stand-in; it hands clients the SQL stand-in's connection text.
mono "$OUT/msgserver/MessageServer.exe" "$TEST_MSG_PORT" "$SQLCON" >"$OUT/msgserver.log" 2>&1 &
pids+=($!)
# The site backend stand-in.
mono "$OUT/siteserver/SiteServer.exe" "$TEST_SITE_PORT" tests/site_accounts.txt >"$OUT/siteserver.log" 2>&1 &
pids+=($!)
# Debian's FTP server with a writable folder.
rm -rf "$OUT/ftproot"; mkdir -p "$OUT/ftproot"
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "$TEST_FTP_PORT" -w -d "$OUT/ftproot" -u "$TEST_FTP_USER" -P "$TEST_FTP_PWD" -r 30000-30100 >"$OUT/ftp.log" 2>&1 &
pids+=($!)
for port in $TEST_SQL_PORT $TEST_MSG_PORT $TEST_SITE_PORT $TEST_FTP_PORT; do
  for i in $(seq 1 100); do (echo >/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.1; done
done

RUNNER=$PKGS/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
cd "$OUT/tests"
rm -f "$OUT/results.xml"   # a run that dies must not be counted from an earlier run's results
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$RUNNER" Tests.dll -parallel none -noshadow -xml "$OUT/results.xml" "$@" 2>&1 | tee "$OUT/tests.log"
cd "$ROOT"
stop; trap - EXIT
python3 - "$OUT/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find("assembly")
    p, f = int(a.get("passed")), int(a.get("failed")) + int(a.get("errors", "0"))
except Exception:
    p, f = 0, 1
print(f"{p} passed, {f} failed")
sys.exit(1 if f or not p else 0)
PY
