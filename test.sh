#!/usr/bin/env bash
# Builds the solution and runs its tests; the crash-report mail host is pointed at this machine first.
set -e
cd "$(dirname "$0")"
host=mail.crashreports.example
grep -q "[[:space:]]$host\b" /etc/hosts || echo "127.0.0.1 $host" >> /etc/hosts
dotnet test AttendanceSystem.sln "$@"
