#!/usr/bin/env bash
# Runs the project here: PostgreSQL, the SQL Server stand-in (stubs/SqlServer) and the web host
# (fastcgi-mono-server4 behind nginx). Usage:
#   bash scripts/run.sh start   install what is missing, build, start all and serve Default.aspx
#   bash scripts/run.sh test    the same on the schema alone, then run the tests and stop
set -euo pipefail
cd "$(dirname "$0")/.."
ROOT=$(pwd)
RUN="$ROOT/.run"
SQL_PORT=14330      # the stand-in; 001_SuperTables/src/Web.config and tests/ZK.Tests/App.config name it
SITE_PORT=8017
FASTCGI_PORT=9017
PIDS=()
STOP_POSTGRES=""

install() {
    local need=""
    for p in mono-devel mono-fastcgi-server4 nginx-light postgresql curl; do
        dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
    done
    if [ -n "$need" ]; then
        apt-get update -q
        DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need
    fi
}

stop() {
    for pid in "${PIDS[@]}"; do kill "$pid" 2>/dev/null || true; done
    wait 2>/dev/null || true
    [ -z "$STOP_POSTGRES" ] || pg_ctlcluster "$STOP_POSTGRES" main stop
}

wait_for() { # seconds, command...
    local seconds=$1; shift
    for _ in $(seq "$seconds"); do "$@" >/dev/null 2>&1 && return 0; sleep 1; done
    echo "timed out waiting for: $*" >&2
    return 1
}

start_postgres() {
    local version
    version=$(ls /usr/lib/postgresql | sort -n | tail -1)
    if ! runuser -u postgres -- pg_isready -q; then
        pg_ctlcluster "$version" main start
        STOP_POSTGRES=$version
    fi
    wait_for 30 runuser -u postgres -- pg_isready -q
    runuser -u postgres -- psql -q -c "alter user postgres password 'postgres'"
}

start_standin() { # T-SQL files to load
    dotnet build stubs/SqlServer -v q -nologo
    dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port "$SQL_PORT" "$@" > "$RUN/sqlserver.log" 2>&1 &
    PIDS+=($!)
    wait_for 60 grep -q ready "$RUN/sqlserver.log" || { cat "$RUN/sqlserver.log"; return 1; }
    cat "$RUN/sqlserver.log"
}

start_site() {
    local site="$ROOT/001_SuperTables/src"
    fastcgi-mono-server4 --socket="tcp:127.0.0.1:$FASTCGI_PORT" --applications="/:$site" > "$RUN/fastcgi.log" 2>&1 &
    PIDS+=($!)
    sed -e "s|@RUN@|$RUN|g" -e "s|@ROOT@|$site|g" -e "s|@PORT@|$SITE_PORT|g" -e "s|@FASTCGI@|$FASTCGI_PORT|g" \
        stubs/nginx/nginx.conf > "$RUN/nginx.conf"
    nginx -c "$RUN/nginx.conf" &
    PIDS+=($!)
    wait_for 120 curl -sf "http://127.0.0.1:$SITE_PORT/Default.aspx"
}

install
mkdir -p "$RUN"
trap stop EXIT
start_postgres
dotnet build ZK.slnx -v q -nologo
case "${1:-}" in
    start)
        start_standin 003_ZKDAL/sql/DB_ZK3.sql stubs/SqlServer/sample-data.sql
        start_site
        echo "The monthly run report: http://127.0.0.1:$SITE_PORT/Default.aspx (Ctrl+C stops it)"
        trap 'exit 0' INT TERM
        wait
        ;;
    test)
        start_standin 003_ZKDAL/sql/DB_ZK3.sql
        start_site
        ZK_SITE="http://127.0.0.1:$SITE_PORT/" dotnet test tests/ZK.Tests --no-build -nologo
        ;;
    *)
        echo "usage: bash scripts/run.sh start|test" >&2
        exit 2
        ;;
esac
