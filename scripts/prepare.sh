#!/usr/bin/env bash
# Installs Mono, MariaDB and openssl when missing, starts MariaDB and creates the lanlavio database, its
# user and the transakcije table. Safe to run again.
set -euo pipefail
cd "$(dirname "$0")/.."
SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo

if ! command -v mono-service >/dev/null || ! command -v mariadb >/dev/null || ! command -v openssl >/dev/null; then
    $SUDO apt-get update
    $SUDO env DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel mono-4.0-service mariadb-server openssl
fi

mysqladmin ping >/dev/null 2>&1 || $SUDO service mariadb start
for i in $(seq 30); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done

$SUDO mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS lanlavio;
CREATE USER IF NOT EXISTS 'lanlavio'@'127.0.0.1' IDENTIFIED BY 'lanlavio';
GRANT ALL ON lanlavio.* TO 'lanlavio'@'127.0.0.1';
SQL
$SUDO mariadb lanlavio < src/transakcije.sql
