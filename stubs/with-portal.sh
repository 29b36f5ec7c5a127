#!/usr/bin/env bash
# Runs a command with the portal server stand-in (stubs/PortalServer) up, as the app expects it:
# the API hosts point at 127.0.0.1 in /etc/hosts, the server answers HTTPS on port 443, and
# SSL_CERT_FILE trusts its certificate beside the system's CAs. Stops the server afterwards and
# exits with the command's status.
#   stubs/with-portal.sh COMMAND [ARGS...]
set -u
here=$(cd "$(dirname "$0")" && pwd)
hosts="clinic-portal.example service.example health-portal.example hospital-portal.example healthportal.example medstores.example portal.example booking.example Garvotor.example"
grep -q "clinic-portal.example" /etc/hosts || echo "127.0.0.1 $hosts" >> /etc/hosts

bundle=$(mktemp)
cat /etc/ssl/certs/ca-certificates.crt "$here/PortalServer/cert.pem" > "$bundle" 2>/dev/null || cp "$here/PortalServer/cert.pem" "$bundle"

dotnet build "$here/PortalServer" -v q -nologo > /dev/null || { echo "with-portal: server build failed"; exit 1; }
dotnet "$here/PortalServer/bin/Debug/net10.0/PortalServer.dll" &
server=$!
trap 'kill $server 2>/dev/null; wait $server 2>/dev/null; rm -f "$bundle"' EXIT

for _ in $(seq 1 60); do
  (exec 3<>/dev/tcp/127.0.0.1/443) 2>/dev/null && break
  kill -0 $server 2>/dev/null || { echo "with-portal: server did not start"; exit 1; }
  sleep 0.5
done

SSL_CERT_FILE="$bundle" "$@"
