# Functions of start.sh and test.sh (sourced): PostgreSQL, the build, the portal under fastcgi-mono-server4 behind nginx.
root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
web="$root/002_Portal/web"
psql_admin() { PGOPTIONS=--client-min-messages=warning runuser -u postgres -- psql -v ON_ERROR_STOP=1 -qtA "$@"; }

# starts the first PostgreSQL cluster (made if there is none) and the role timetrack
db_start() {
  [ -n "$(pg_lsclusters -h)" ] || pg_createcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main
  read -r version cluster _ < <(pg_lsclusters -h | head -1)
  pg_ctlcluster "$version" "$cluster" status >/dev/null || pg_ctlcluster "$version" "$cluster" start
  until runuser -u postgres -- pg_isready -q; do sleep 1; done
  [ "$(psql_admin -c "select 1 from pg_roles where rolname = 'timetrack'")" = 1 ] ||
    psql_admin -c "create role timetrack login password 'timetrack'"
}

# db_create NAME [fresh]: makes database NAME from schema.sql when it is missing (dropped first with "fresh")
db_create() {
  [ "${2:-}" = fresh ] && psql_admin -c "drop database if exists $1"
  if [ "$(psql_admin -c "select 1 from pg_database where datname = '$1'")" != 1 ]; then
    psql_admin -c "create database $1 owner timetrack"
    PGPASSWORD=timetrack psql -h localhost -U timetrack -d "$1" -v ON_ERROR_STOP=1 -q -f "$root/004_part/db/schema.sql"
  fi
}

build() {
  dotnet build "$root/TimeTrack.sln" -nologo -v q
}

# portal_start: the portal at http://127.0.0.1:8080/ in the background, on $TIMETRACK_DB when set
portal_start() {
  run=$(mktemp -d)
  mkdir -p "$run"/{body,fastcgi,proxy,uwsgi,scgi}
  chmod 755 "$run"; chmod 777 "$run"/{body,fastcgi,proxy,uwsgi,scgi}   # nginx workers write request bodies there
  cat > "$run/nginx.conf" <<CONF
daemon off; worker_processes 1; pid $run/nginx.pid; error_log $run/nginx-error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $run/body; fastcgi_temp_path $run/fastcgi; proxy_temp_path $run/proxy; uwsgi_temp_path $run/uwsgi; scgi_temp_path $run/scgi;
  server {
    listen 127.0.0.1:8080;
    root $web;
    location / {
      fastcgi_pass 127.0.0.1:9001;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
  fastcgi-mono-server4 /applications=/:"$web"/ /socket=tcp:127.0.0.1:9001 > "$run/fastcgi.log" 2>&1 &
  echo $! > "$run/fastcgi.pid"
  nginx -c "$run/nginx.conf" &
  for _ in $(seq 120); do
    curl -sf -o /dev/null http://127.0.0.1:8080/Login.aspx && return 0
    sleep 1
  done
  echo "the portal did not answer; see $run" >&2
  return 1
}

portal_stop() {
  [ -n "${run:-}" ] || return 0
  [ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")" 2>/dev/null
  kill "$(cat "$run/fastcgi.pid")" 2>/dev/null
  wait 2>/dev/null || true
}
