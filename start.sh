#!/usr/bin/env bash
# Serves the vendors page on http://localhost:8080/: starts MariaDB, makes the database and loads the schema,
# builds src/ into src/bin/ and runs fastcgi-mono-server4 for src/ behind nginx. Installs nothing.
set -e
cd "$(dirname "$0")"

mysqladmin ping >/dev/null 2>&1 || service mariadb start
mysql -e "CREATE DATABASE IF NOT EXISTS posinventory CHARACTER SET utf8mb4;
          CREATE USER IF NOT EXISTS 'pos'@'localhost' IDENTIFIED BY 'pos';
          GRANT ALL ON posinventory.* TO 'pos'@'localhost';"
mysql posinventory < db/schema.sql

dotnet build src

pkill -f fastcgi-mono-server4 || true
[ -f /tmp/vendors-nginx.pid ] && nginx -p "$PWD" -c nginx.conf -s stop 2>/dev/null || true
nohup fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 >/tmp/vendors-fastcgi.log 2>&1 &
nginx -p "$PWD" -c nginx.conf

page='http://localhost:8080/Vendor/DataXML/VendorsDataXML.aspx?action=getMaxVendorId&staffId=1&shopId=1&langId=1'
for i in $(seq 60); do
    curl -sf "$page" | grep -q maxVendorId && { echo "Serving on http://localhost:8080/"; exit 0; }
    sleep 1
done
echo "The page did not answer; see /tmp/vendors-fastcgi.log" >&2
exit 1
