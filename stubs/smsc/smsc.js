// STAND-IN for the SMS centre (SMSC) that the service binds to over SMPP, on npm's smpp package.
// Usage: node smsc.js PORT SYSTEM_ID PASSWORD [REFUSED_DESTINATION]
// It accepts bind_transceiver only with SYSTEM_ID and PASSWORD; answers each submit_sm with a
// fresh message id, or ESME_RSUBMITFAIL for REFUSED_DESTINATION; half a second later sends a
// delivery receipt deliver_sm for each message that asked for one. It prints what it receives.
const smpp = require('smpp');
const crypto = require('crypto');

const [port, systemId, password, refused] = process.argv.slice(2);

const server = smpp.createServer(session => {
	session.on('bind_transceiver', pdu => {
		const accepted = pdu.system_id === systemId && pdu.password === password;
		console.log(`bind_transceiver system_id=${pdu.system_id} ${accepted ? 'accepted' : 'refused'}`);
		session.send(pdu.response({ command_status: accepted ? smpp.ESME_ROK : smpp.ESME_RBINDFAIL }));
		if (!accepted) session.close();
	});
	session.on('enquire_link', pdu => session.send(pdu.response()));
	session.on('unbind', pdu => {
		console.log('unbind');
		session.send(pdu.response());
		session.close();
	});
	session.on('submit_sm', pdu => {
		const text = (pdu.message_payload || pdu.short_message).message;
		console.log(`submit_sm from=${pdu.source_addr} to=${pdu.destination_addr} text=${text}`);
		if (pdu.destination_addr === refused) {
			session.send(pdu.response({ command_status: smpp.ESME_RSUBMITFAIL }));
			return;
		}
		const id = crypto.randomBytes(8).toString('hex');
		session.send(pdu.response({ message_id: id }));
		if (!(pdu.registered_delivery & smpp.REGISTERED_DELIVERY.FINAL)) return;
		setTimeout(() => session.deliver_sm({
			source_addr: pdu.destination_addr,
			destination_addr: pdu.source_addr,
			esm_class: smpp.ESM_CLASS.MC_DELIVERY_RECEIPT,
			short_message: `id:${id} sub:001 dlvrd:001 stat:DELIVRD err:000 text:`,
			receipted_message_id: id,
			message_state: smpp.MESSAGE_STATE.DELIVERED
		}), 500);
	});
	session.on('error', error => console.log(`session error: ${error.message}`));
});

server.listen(Number(port), () => console.log(`SMSC stand-in listening on ${port}`));
