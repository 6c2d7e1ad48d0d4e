# SMTP server for the tests: python3 rcpt_server.py HOST PORT USER... takes mail for the named users
# and refuses any other recipient at RCPT, as a real mail server does.
import sys, time
from aiosmtpd.controller import Controller

class Handler:
    async def handle_RCPT(self, server, session, envelope, address, rcpt_options):
        if address.split('@')[0] not in sys.argv[3:]:
            return '550 5.1.1 <%s>: user unknown' % address
        envelope.rcpt_tos.append(address)
        return '250 OK'

    async def handle_DATA(self, server, session, envelope):
        return '250 OK'

controller = Controller(Handler(), hostname=sys.argv[1], port=int(sys.argv[2]))
controller.start()
print('ready', flush=True)
while True:
    time.sleep(3600)
