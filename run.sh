#!/usr/bin/env bash
# ./run.sh start   builds the site and starts it on http://127.0.0.1:8080 (nginx, fastcgi-mono-server4, PostgreSQL)
# ./run.sh test    the same on a fresh database, then runs the tests against it
# ./run.sh stop    stops the site
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD

database() {
    pg_ctlcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main start 2>/dev/null || true
    sql() { su postgres -c "psql -qtAX -c \"$1\""; }
    if [ "${1:-}" = fresh ]; then sql "DROP DATABASE IF EXISTS ralvevan WITH (FORCE)"; fi
    [ -n "$(sql "SELECT 1 FROM pg_roles WHERE rolname = 'ralvevan'")" ] || sql "CREATE ROLE ralvevan LOGIN PASSWORD 'ralvevan'"
    if [ -z "$(sql "SELECT 1 FROM pg_database WHERE datname = 'ralvevan'")" ]; then
        sql "CREATE DATABASE ralvevan OWNER ralvevan"
        for f in db/schema.sql db/seed.sql; do
            [ ! -f $f ] || PGPASSWORD=ralvevan psql -qX -v ON_ERROR_STOP=1 -h 127.0.0.1 -U ralvevan -d ralvevan -f $f >/dev/null
        done
    fi
}

stop() {
    [ ! -f run/nginx.pid ] || nginx -p "$root/" -c nginx.conf -s stop 2>/dev/null || rm -f run/nginx.pid
    if [ -f run/fastcgi.pid ]; then
        pid=$(cat run/fastcgi.pid)
        kill "$pid" 2>/dev/null || true
        while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
        rm -f run/fastcgi.pid
    fi
    while [ -f run/nginx.pid ]; do sleep 0.2; done
}

start() {
    dotnet build src -v q -nologo
    stop
    database "${1:-}"
    mkdir -p run
    nohup fastcgi-mono-server4 /applications=/:"$root/src/" /socket=tcp:127.0.0.1:9000 >run/fastcgi.log 2>&1 &
    echo $! >run/fastcgi.pid
    nginx -p "$root/" -c nginx.conf
    for _ in $(seq 120); do
        if curl -sf -o /dev/null http://127.0.0.1:8080/Account/Login; then
            echo "The site runs on http://127.0.0.1:8080/"
            return
        fi
        sleep 1
    done
    echo "The site did not answer; see run/fastcgi.log" >&2
    exit 1
}

case "${1:-start}" in
    start) start ;;
    stop) stop ;;
    test)
        start fresh
        dotnet test tests -nologo
        ;;
    *) echo "usage: $0 start|test|stop" >&2; exit 2 ;;
esac
