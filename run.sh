#!/usr/bin/env bash
# FMS: ./run.sh start | stop | test [dotnet test options]
#   start: starts PostgreSQL, creates the database fms when missing, builds, and serves http://127.0.0.1:8080/LogIn.aspx
#   test:  builds, starts a PostgreSQL and a site of its own (ports 5433, 8081, 9001, each plus FMS_TEST_OFFSET when set)
#          on a fresh database, runs the tests, stops them
#   both also start the head office API and SMTP stand-ins (start: ports 8070, 2525, mail kept in run/mail;
#   test: ports 8072, 2526 plus FMS_TEST_OFFSET)
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
SRC=$ROOT/src
export MONO_IOMAP=all

build() {
    dotnet build "$SRC/FMS.csproj" -nologo -v q
}

# start_site RUNDIR HTTPPORT FCGIPORT: the FastCGI Mono server behind nginx
start_site() {
    local run=$1 port=$2 fcgi=$3
    mkdir -p "$run"
    nohup fastcgi-mono-server4 /applications=/:"$SRC" /socket=tcp:127.0.0.1:"$fcgi" >"$run/fastcgi.log" 2>&1 &
    echo $! >"$run/fastcgi.pid"
    sed -e "s|@RUN@|$run|g" -e "s|@SRC@|$SRC|g" -e "s|@PORT@|$port|g" -e "s|@FCGI@|$fcgi|g" \
        "$ROOT/host/nginx.conf" >"$run/nginx.conf"
    nginx -c "$run/nginx.conf"
    for _ in $(seq 1 60); do
        curl -s -o /dev/null "http://127.0.0.1:$port/LogIn.aspx" && return 0
        sleep 1
    done
    echo "site did not answer on port $port" >&2
    return 1
}

# stop_pids RUNDIR NAME...: stops the processes whose pids RUNDIR/NAME.pid holds
stop_pids() {
    local run=$1 name
    for name in "${@:2}"; do
        [ -f "$run/$name.pid" ] && kill "$(cat "$run/$name.pid")" 2>/dev/null || true
        rm -f "$run/$name.pid"
    done
}

# start_stubs RUNDIR APIPORT SMTPPORT: the head office API stand-in and an SMTP server keeping mail in RUNDIR/mail
start_stubs() {
    local run=$1 api=$2 smtp=$3
    mkdir -p "$run"
    nohup /usr/bin/python3 "$ROOT/stubs/hoapi/hoapi.py" "$api" "$smtp" >"$run/hoapi.log" 2>&1 &
    echo $! >"$run/hoapi.pid"
    nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:"$smtp" -c aiosmtpd.handlers.Mailbox "$run/mail" >"$run/smtp.log" 2>&1 &
    echo $! >"$run/smtp.pid"
    for _ in $(seq 1 30); do
        (: </dev/tcp/127.0.0.1/"$api") 2>/dev/null && (: </dev/tcp/127.0.0.1/"$smtp") 2>/dev/null && return 0
        sleep 0.5
    done
    echo "stand-ins did not answer on ports $api, $smtp" >&2
    return 1
}

# create_db PSQLARGS...: the database from db/*.sql
create_db() {
    psql -q -v ON_ERROR_STOP=1 "$@" -f "$ROOT/db/schema.sql" -f "$ROOT/db/seed.sql"
}

case "${1:-}" in
start)
    pg_ctlcluster 15 main start 2>/dev/null || true
    if ! runuser -u postgres -- psql -tAc "select 1 from pg_database where datname='fms'" | grep -q 1; then
        runuser -u postgres -- psql -q -c "create role fms login password 'fms'" 2>/dev/null || true
        runuser -u postgres -- createdb -O fms fms
        PGPASSWORD=fms create_db -h 127.0.0.1 -U fms fms
    fi
    build
    stop_pids "$ROOT/run/site" nginx fastcgi
    stop_pids "$ROOT/run" hoapi smtp
    start_stubs "$ROOT/run" 8070 2525
    start_site "$ROOT/run/site" 8080 9000
    echo "FMS is at http://127.0.0.1:8080/LogIn.aspx"
    ;;
stop)
    stop_pids "$ROOT/run/site" nginx fastcgi
    stop_pids "$ROOT/run" hoapi smtp
    ;;
test)
    build
    O=${FMS_TEST_OFFSET:-0}
    T=$(mktemp -d)
    chown postgres "$T"
    trap 'stop_pids "$T/site" nginx fastcgi; stop_pids "$T" hoapi smtp; runuser -u postgres -- /usr/lib/postgresql/15/bin/pg_ctl -D "$T/pg" -m immediate stop >/dev/null 2>&1 || true; rm -rf "$T"' EXIT
    runuser -u postgres -- /usr/lib/postgresql/15/bin/initdb -D "$T/pg" -A trust -U fms >/dev/null
    runuser -u postgres -- /usr/lib/postgresql/15/bin/pg_ctl -D "$T/pg" -o "-p $((5433 + O)) -k $T -c listen_addresses=127.0.0.1" -l "$T/pg.log" -w start >/dev/null
    createdb -h 127.0.0.1 -p $((5433 + O)) -U fms fms
    create_db -h 127.0.0.1 -p $((5433 + O)) -U fms fms
    start_stubs "$T" $((8072 + O)) $((2526 + O))
    FMS_CONNECTION="Host=127.0.0.1;Port=$((5433 + O));Database=fms;Username=fms" FMS_HOAPI=http://127.0.0.1:$((8072 + O)) \
        start_site "$T/site" $((8081 + O)) $((9001 + O))
    FMS_URL=http://127.0.0.1:$((8081 + O)) FMS_MAIL=$T/mail PGPORT=$((5433 + O)) dotnet test "$ROOT/tests/FMS.Tests" -nologo "${@:2}"
    ;;
*)
    echo "usage: $0 start|stop|test" >&2
    exit 2
    ;;
esac
