#!/usr/bin/env bash
# Starts the site: MariaDB (private data dir), Mono's ASP.NET FastCGI server and nginx on
# http://127.0.0.1:8080/. Build first (dotnet build). Ctrl-C or TERM stops all three.
# State and logs live in .run/. The database is (re)loaded from db/*.sql when those files change.
set -euo pipefail
ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
RUN="$ROOT/.run"
WEB="$ROOT/Braletro.WebSite/web"
SOCK="$RUN/mysqld.sock"
mkdir -p "$RUN/log" "$RUN/nginx" "$ROOT/db" "$WEB/Upload"
[ -f "$WEB/bin/Braletro.WebSite.dll" ] || { echo "build first: dotnet build" >&2; exit 1; }
for port in 3306 9000 8080; do
	if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then echo "port $port on 127.0.0.1 is in use" >&2; exit 1; fi
done

PIDS=()
stop() {
	trap - EXIT INT TERM
	for p in "${PIDS[@]}"; do kill "$p" 2>/dev/null || true; done
	wait 2>/dev/null || true
}
trap stop EXIT
trap 'exit 130' INT
trap 'exit 143' TERM

DBOPTS=(--no-defaults --datadir="$RUN/db" --lower-case-table-names=1)
if [ ! -d "$RUN/db/mysql" ]; then
	mariadb-install-db "${DBOPTS[@]}" --user="$(id -un)" --auth-root-authentication-method=normal \
		--skip-test-db >"$RUN/log/db-install.log" 2>&1
fi
mariadbd "${DBOPTS[@]}" --user="$(id -un)" --socket="$SOCK" --pid-file="$RUN/mysqld.pid" \
	--port=3306 --bind-address=127.0.0.1 --skip-name-resolve --log-error="$RUN/log/mariadb.err" \
	--character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci 2>>"$RUN/log/mariadb.err" &
PIDS+=($!)
SQL=(mariadb --no-defaults -uroot --socket="$SOCK")
for i in $(seq 60); do "${SQL[@]}" -e 'SELECT 1' >/dev/null 2>&1 && break; sleep 0.5; done
touch "$ROOT/db/01-schema.sql" "$ROOT/db/02-seed.sql"
SUM="$(cat "$ROOT"/db/*.sql | md5sum)"
if [ "$SUM" != "$(cat "$RUN/db.sum" 2>/dev/null)" ]; then
	"${SQL[@]}" -e "DROP DATABASE IF EXISTS braletro; CREATE DATABASE braletro CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
		CREATE USER IF NOT EXISTS 'braletro'@'127.0.0.1' IDENTIFIED BY 'braletro';
		CREATE USER IF NOT EXISTS 'braletro'@'localhost' IDENTIFIED BY 'braletro';
		GRANT ALL ON braletro.* TO 'braletro'@'127.0.0.1'; GRANT ALL ON braletro.* TO 'braletro'@'localhost';"
	for f in "$ROOT"/db/*.sql; do "${SQL[@]}" --default-character-set=utf8mb4 braletro <"$f"; done
	echo "$SUM" >"$RUN/db.sum"
fi

MONO_IOMAP=all fastcgi-mono-server4 --applications="/:$WEB" --socket=tcp:127.0.0.1:9000 \
	--logfile="$RUN/log/fastcgi.log" --loglevels=Standard >>"$RUN/log/fastcgi.out" 2>&1 &
PIDS+=($!)
NGX=(nginx -p "$ROOT" -c etc/nginx.conf -e .run/log/nginx-error.log)
[ "$(id -u)" = 0 ] && NGX+=(-g "daemon off; user root;") || NGX+=(-g "daemon off;")
"${NGX[@]}" &
PIDS+=($!)

for i in $(seq 240); do
	code="$(curl -s -o /dev/null -m 60 -w '%{http_code}' http://127.0.0.1:8080/GetValidateCode.aspx || true)"
	case "$code" in 000|502|504) sleep 0.5 ;; *) break ;; esac
	for p in "${PIDS[@]}"; do kill -0 "$p" 2>/dev/null || { echo "a server stopped; see $RUN/log" >&2; exit 1; }; done
done
echo "Braletro is running at http://127.0.0.1:8080/ (Ctrl-C stops it)"
# stay up while all three run and the caller lives
while kill -0 "$PPID" 2>/dev/null; do
	for p in "${PIDS[@]}"; do kill -0 "$p" 2>/dev/null || { echo "a server stopped; see $RUN/log" >&2; exit 1; }; done
	sleep 1
done
