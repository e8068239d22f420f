# Installs and starts what the service and its tests need, then sets the environment that points
# the service at the stand-ins. Source it from the repository root: `. ./deps.sh`
# PostgreSQL and RabbitMQ come from Debian's packages; stubs/smsc and stubs/gateways are stand-ins.
command -v rabbitmq-server >/dev/null && [ -d /usr/lib/postgresql ] || {
	apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql rabbitmq-server >/dev/null
}
[ -d stubs/smsc/node_modules ] || (cd stubs/smsc && npm ci --no-audit --no-fund --silent)

pg_ctlcluster "$(ls /usr/lib/postgresql | sort -n | tail -1)" main start >/dev/null 2>&1 || true
su postgres -c "psql -qtc \"select 1 from pg_roles where rolname = 'smssender'\"" | grep -q 1 ||
	su postgres -c "psql -qc \"create role smssender login createdb password 'smssender'\" && createdb -O smssender smssender"
rabbitmqctl -q status >/dev/null 2>&1 || service rabbitmq-server start >/dev/null
# The tests' own virtual host, so that their send requests never reach a started service's queue.
rabbitmqctl -q list_vhosts | grep -qx smssender_tests ||
	{ rabbitmqctl -q add_vhost smssender_tests && rabbitmqctl -q set_permissions -p smssender_tests guest '.*' '.*' '.*'; }

mkdir -p .run
# The SMSC stand-in: accepts system_id talneren with password smpp-secret, refuses 79990000000.
ss -ltn | grep -q ':2775 ' || nohup node stubs/smsc/smsc.js 2775 talneren smpp-secret 79990000000 > .run/smsc.log 2>&1 &
# The gateway stand-in, with the accounts of the service's `providers` setting.
ss -ltn | grep -q ':8090 ' || nohup node stubs/gateways/gateways.js 8090 "$PWD/.run/gateways.pem" \
	talneren-rapporto:rapporto-secret talneren-mts:mts-token talneren-zagruzka:zagruzka-secret > .run/gateways.log 2>&1 &
for port in 5432 5672 2775 8090; do
	for i in $(seq 60); do ss -ltn | grep -q ":$port " && break; sleep 1; done
done

# Restored before the settings below, which would send the package registry's HTTPS to the gateway stand-in.
dotnet restore -v q Talneren.SMSSender.slnx
export HTTP_PROXY=http://127.0.0.1:8090 HTTPS_PROXY=http://127.0.0.1:8090 NO_PROXY=localhost,127.0.0.1
export SSL_CERT_FILE="$PWD/.run/gateways.pem"
