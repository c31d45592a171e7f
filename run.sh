#!/usr/bin/env bash
# Points the app at the bank server replacement (stubs/BankApi) on this machine, then runs it:
# api.bankhub.example maps to 127.0.0.1 in the hosts file, the server runs while the command does,
# and the app's process trusts the server's self-signed certificate through SSL_CERT_FILE.
#   ./run.sh test    builds, then runs the tests
#   ./run.sh start   builds, then starts the app on the phone stand-in (commands on standard input)
set -euo pipefail
cd "$(dirname "$0")"
case "${1:-}" in
    test | start) ;;
    *) echo "usage: $0 test|start" >&2; exit 2 ;;
esac
grep -q ' api.bankhub.example$' /etc/hosts || echo '127.0.0.1 api.bankhub.example' >> /etc/hosts
dotnet build EvbeRix.slnx -nologo -v quiet -clp:ErrorsOnly
state=$(mktemp -d)
export BANK_CERT_FILE=$state/bank.pem BANK_SMS_OUTBOX=$state/sms-outbox.txt
dotnet stubs/BankApi/bin/Debug/net10.0/BankApi.dll &
server=$!
trap 'kill $server; wait $server; rm -rf "$state"' EXIT
until [ -s "$BANK_CERT_FILE" ]; do
    kill -0 $server
    sleep 0.2
done
export SSL_CERT_FILE=$BANK_CERT_FILE
echo "bank server: up; its SMS outbox: $BANK_SMS_OUTBOX"
if [ "$1" = test ]; then
    dotnet test EvbeRix.slnx --no-build
else
    dotnet stubs/Phone/bin/Debug/net10.0/Phone.dll
fi
