// STAND-IN for the HTTP gateways (Zagruzka, Rapporto, MTS): one small forward proxy that answers as
// each of them, so the service keeps its gateway URLs and reaches it through HTTP_PROXY and
// HTTPS_PROXY. Usage: node gateways.js PORT CERT_FILE LOGIN:PASSWORD...
// Zagruzka and Rapporto (http, port 9080, account in the path) check serviceId and pass against the
// accounts and answer "OK <id>" or an error text; MTS (https, CONNECT to api.mcommunicator.ru, TLS
// ended here with a certificate made once for that host and kept in CERT_FILE for SSL_CERT_FILE)
// checks the Bearer token against the accounts' passwords and answers XML with a fresh id as
// <long>, or an error. It prints what it receives.
const http = require('http');
const tls = require('tls');
const fs = require('fs');
const crypto = require('crypto');
const { execFileSync } = require('child_process');

const [port, certFile, ...logins] = process.argv.slice(2);
const accounts = new Map(logins.map(account => account.split(':')));
const mtsHost = 'api.mcommunicator.ru';
const keyFile = certFile.replace(/\.pem$/, '') + '.key';

if (!fs.existsSync(keyFile)) execFileSync('openssl', ['req', '-x509', '-newkey', 'rsa:2048', '-nodes', '-days', '30', '-keyout', keyFile,
	'-out', certFile, '-subj', `/CN=${mtsHost}`, '-addext', `subjectAltName=DNS:${mtsHost}`], { stdio: 'ignore' });

function answer(request, response) {
	const url = new URL(request.url, `https://${request.headers.host}`);
	const query = url.searchParams;
	let reply;
	if (url.hostname === mtsHost) {
		const token = (request.headers.authorization || '').replace(/^Bearer /, '');
		console.log(`MTS msid=${query.get('msid')} message=${query.get('message')}`);
		reply = [...accounts.values()].includes(token)
			? `<?xml version="1.0" encoding="utf-8"?>\n<long xmlns="http://mcommunicator.ru/M2M">${crypto.randomInt(1e9)}</long>`
			: '<?xml version="1.0" encoding="utf-8"?>\n<error>Invalid token</error>';
	} else {
		const login = query.get('serviceId');
		const gateway = query.has('pTag') ? 'Zagruzka Viber' : url.hostname;
		console.log(`${gateway} serviceId=${login} clientId=${query.get('clientId')} message=${query.get('message')}` +
			(query.has('pTag') ? ` source=${query.get('source')} pTag=${query.get('pTag')} partnerMsgId=${query.get('partnerMsgId')}` : ''));
		reply = url.pathname === `/${login}` && accounts.get(login) === query.get('pass')
			? `OK ${crypto.randomUUID()}`
			: 'ERROR: wrong serviceId or pass';
	}
	console.log(`  -> ${reply.replace(/\s+/g, ' ')}`);
	response.end(reply);
}

const proxy = http.createServer(answer);
const tlsServer = http.createServer(answer);
proxy.on('connect', (request, socket) => {
	console.log(`CONNECT ${request.url}`);
	socket.write('HTTP/1.1 200 Connection Established\r\n\r\n');
	const secure = new tls.TLSSocket(socket, { isServer: true, key: fs.readFileSync(keyFile), cert: fs.readFileSync(certFile) });
	tlsServer.emit('connection', secure);
});
proxy.listen(Number(port), '127.0.0.1', () => console.log(`Gateway stand-in listening on ${port}`));
