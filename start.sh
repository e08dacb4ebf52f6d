#!/usr/bin/env bash
# Starts the backend and training-machine stand-ins on 127.0.0.1, then the phone with the app,
# every outside address pointed at them. Commands for the text screen are read from standard
# input (see README.md); the stand-ins end when the phone quits.
set -e
cd "$(dirname "$0")"
if [ "$NO_BUILD" != 1 ]; then
  log=$(dotnet build BelleRia.slnx -nologo -v q 2>&1) || { echo "$log" >&2; exit 1; }
fi

export BELLERIA_BACKEND_PORT="${BELLERIA_BACKEND_PORT:-8890}"
backend="http://127.0.0.1:$BELLERIA_BACKEND_PORT"
export BELLERIA_AUTH_URL="$backend/v1"
export BELLERIA_DATABASE_URL="$backend/db"
export BELLERIA_CUSTOMER_API_URL="$backend/api/v1/app_customers"
export BELLERIA_MAIL_API_URL="$backend/mail"
export BELLERIA_MACHINE_ADDRESS=127.0.0.1

pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
dotnet stubs/Backend/bin/Debug/net10.0/Backend.dll & pids+=($!)
[ "$NO_MACHINE" = 1 ] || { dotnet stubs/Machine/bin/Debug/net10.0/Machine.dll & pids+=($!); }
sleep 1
dotnet stubs/Phone/bin/Debug/net10.0/Phone.dll
