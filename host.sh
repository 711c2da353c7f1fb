#!/usr/bin/env bash
# Starts and stops the site: the SQL Server stand-in (stubs/SqlServer) on DB_PORT with its SQLite
# file (made from the site's App_Data/schema.sql when missing), then fastcgi-mono-server4 serving
# a site folder as "/", behind nginx on 127.0.0.1. What it writes (config, logs, pids) stays in
# the run folder it is given.
#   host.sh start RUN_DIR SITE_DIR WEB_PORT FCGI_PORT DB_PORT DB_FILE
#   host.sh stop RUN_DIR
set -eu
cmd=$1; run=$(mkdir -p "$2" && cd "$2" && pwd)
case "$cmd" in
start)
  site=$(cd "$3" && pwd); web=$4; fcgi=$5; db=$6; dbfile=$7
  mkdir -p "$run/tmp" "$site/uploadFile"
  nohup dotnet "$(dirname "$0")/stubs/SqlServer/bin/SqlServerStandIn.dll" "$db" "$dbfile" "$site/App_Data/schema.sql" > "$run/db.log" 2>&1 &
  echo $! > "$run/db.pid"
  for i in $(seq 1 60); do (echo > "/dev/tcp/127.0.0.1/$db") 2> /dev/null && break; sleep 0.5; done
  cat > "$run/nginx.conf" <<CONF
user root;
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_max_body_size 20m;
  client_body_temp_path $run/tmp/body;
  fastcgi_temp_path $run/tmp/fastcgi;
  proxy_temp_path $run/tmp/proxy;
  uwsgi_temp_path $run/tmp/uwsgi;
  scgi_temp_path $run/tmp/scgi;
  server {
    listen 127.0.0.1:$web;
    root $site;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$fcgi;
    }
  }
}
CONF
  MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:"$fcgi" > "$run/fastcgi.log" 2>&1 &
  echo $! > "$run/fastcgi.pid"
  nginx -p "$run" -c "$run/nginx.conf" 2> "$run/nginx-start.log"
  # The first request compiles the page, which takes a while under Mono.
  for i in $(seq 1 120); do
    curl -sf -o /dev/null -m 60 "http://127.0.0.1:$web/manage/self/login.aspx" && exit 0
    sleep 1
  done
  echo "the site did not answer on port $web; see $run/*.log" >&2; exit 1 ;;
stop)
  for p in nginx fastcgi db; do
    [ -f "$run/$p.pid" ] && kill "$(cat "$run/$p.pid")" 2>/dev/null || true
    rm -f "$run/$p.pid"
  done ;;
esac
