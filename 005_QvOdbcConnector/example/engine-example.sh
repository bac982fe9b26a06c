#!/bin/sh
# Plays the analytics engine: starts the connector (first argument: the pipe name) and sends it its
# commands, one JSON object a line; the connector answers each with {"result": ...} or {"error": ...}.
# Needs unixodbc, libsqliteodbc and sqlite3 (Debian); build first: dotnet build 005_QvOdbcConnector
set -e
connector="$(dirname "$0")/../bin/Debug/QvOdbcConnector.exe"
db="$(mktemp -d)/shop.db"
sqlite3 "$db" "CREATE TABLE customer (id INTEGER PRIMARY KEY, name VARCHAR(50));
  CREATE TABLE orders (id INTEGER PRIMARY KEY, customer_id INTEGER REFERENCES customer(id), item VARCHAR(50));
  INSERT INTO customer VALUES (1, 'Ann'), (2, 'Bob'); INSERT INTO orders VALUES (10, 1, 'pen'), (11, 2, 'ink');"
connect="provider=QvOdbcConnector.exe;Driver=SQLite3;Database=$db"
mono "$connector" example-pipe <<COMMANDS
{"command": "getInfo"}
{"command": "connect", "connectString": "$connect"}
{"command": "getTables"}
{"command": "getFields", "table": "orders"}
{"command": "execute", "statement": "SQL SELECT o.id, c.name, o.item FROM orders o JOIN customer c ON c.id = o.customer_id;"}
{"command": "generic", "method": "getTableRelations", "parameters": {"database": "", "owner": "", "table": "orders"}}
{"command": "connect", "connectString": "provider=QvOdbcConnector.exe;Driver={No Such Driver}"}
{"command": "getTables"}
{"command": "terminate"}
COMMANDS
rm -r "$(dirname "$db")"
