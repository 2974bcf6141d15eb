#!/usr/bin/env bash
# Installs MariaDB from Debian's packages where it is missing, starts it, creates the database
# bralerio and its user on localhost, and loads schema.sql. It can run again on a server that is up.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)

if ! command -v mariadbd >/dev/null 2>&1; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi

if ! mariadb-admin ping >/dev/null 2>&1; then
	service mariadb start
fi

mariadb -uroot <<'SQL'
CREATE DATABASE IF NOT EXISTS bralerio;
CREATE USER IF NOT EXISTS 'bralerio'@'localhost' IDENTIFIED BY 'bralerio';
GRANT ALL PRIVILEGES ON bralerio.* TO 'bralerio'@'localhost';
SQL
mariadb -uroot bralerio < "$here/schema.sql"
