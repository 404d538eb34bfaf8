#!/usr/bin/env bash
# Starts PostgreSQL (the cluster that Debian's package makes) and creates the role "backend"
# (password "backend", may create databases); given a name, also (re)creates that database with
# the schema from src/schema.sql.
set -euo pipefail
cd "$(dirname "$0")/.."
pg_ctlcluster "$(ls /etc/postgresql | sort -V | tail -n 1)" main start >/dev/null 2>&1 || true
for i in $(seq 30); do su postgres -c "pg_isready -q -h 127.0.0.1" && break; sleep 1; done
su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
DO $$ BEGIN
  IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'backend') THEN
    CREATE ROLE backend LOGIN PASSWORD 'backend' CREATEDB;
  END IF;
END $$;
SQL
if [ $# -ge 1 ]; then
  su postgres -c "dropdb --if-exists $1 2>/dev/null; createdb -O backend $1"
  PGPASSWORD=backend psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U backend -d "$1" -f src/schema.sql
fi
