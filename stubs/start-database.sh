#!/usr/bin/env bash
# Makes the stand-in for SQL Server's context connection ready on this machine: a local PostgreSQL
# (Debian's package, installed if missing) with the database secrmm, the login secrmm (password secrmm)
# on localhost, and the tables of stubs/schema.sql. Safe to run again.
# The function reaches it through the setting
#   SECRMM_CONTEXT_CONNECTION='Host=localhost;Database=secrmm;Username=secrmm;Password=secrmm'
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
sudo=""
[ "$(id -u)" = 0 ] || sudo=sudo

if ! command -v pg_lsclusters >/dev/null || [ -z "$(pg_lsclusters -h 2>/dev/null)" ]; then
  $sudo apt-get update -qq
  $sudo env DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
fi
read -r version cluster port status _ < <(pg_lsclusters -h | head -n 1)
[ "$status" = online ] || $sudo pg_ctlcluster "$version" "$cluster" start

as_postgres() { $sudo runuser -u postgres -- psql -p "$port" -qtAX -v ON_ERROR_STOP=1 "$@"; }
[ -n "$(as_postgres -c "SELECT 1 FROM pg_roles WHERE rolname = 'secrmm'")" ] ||
  as_postgres -c "CREATE ROLE secrmm LOGIN PASSWORD 'secrmm'"
[ -n "$(as_postgres -c "SELECT 1 FROM pg_database WHERE datname = 'secrmm'")" ] ||
  as_postgres -c "CREATE DATABASE secrmm OWNER secrmm"

PGPASSWORD=secrmm PGOPTIONS="-c client_min_messages=warning" psql "host=localhost port=$port dbname=secrmm user=secrmm" -q -v ON_ERROR_STOP=1 -f "$here/schema.sql"
echo "stand-in database ready: Host=localhost;Port=$port;Database=secrmm;Username=secrmm;Password=secrmm"
