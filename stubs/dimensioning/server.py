#!/usr/bin/env python3
"""Stand-in for the dimensioning web applications, run as the plug-in's HTTP proxy (it prints its port first).
XML POSTed to a page with session=S is S's request, shown by a GET of the page; a form POSTed to the page makes
S's result: the request with every element named by a form field set to its value; GET .../S.xml answers it."""
import html
import re
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

requests, results = {}, {}


class Handler(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def answer(self, status, body, content_type):
        data = body.encode()
        self.send_response(status)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def session(self):
        url = urllib.parse.urlsplit(self.path)
        return url.path, urllib.parse.parse_qs(url.query).get('session', [''])[0]

    def do_GET(self):
        path, session = self.session()
        if path.endswith('.xml'):
            result = results.get(path.rsplit('/', 1)[-1][:-4])
            self.answer(200, result, 'text/xml') if result else self.answer(404, 'not yet', 'text/plain')
        else:
            self.answer(200, '<html><body><pre>%s</pre></body></html>' % html.escape(requests.get(session, '')), 'text/html')

    def do_POST(self):
        path, session = self.session()
        body = self.rfile.read(int(self.headers.get('Content-Length', 0))).decode('utf-8-sig')
        if 'xml' in self.headers.get('Content-Type', ''):
            requests[session] = body
            results.pop(session, None)
        else:
            result = requests[session]
            for name, value in urllib.parse.parse_qsl(body):
                element = '<%s>%s</%s>' % (name, html.escape(value), name)
                result = re.sub(r'<%s(\s[^>]*)?(/>|>[^<]*</%s>)' % (name, name), lambda match: element, result)
            results[session] = result
        self.answer(200, 'ok', 'text/plain')

    def log_message(self, *args):
        pass


server = ThreadingHTTPServer(('127.0.0.1', 0), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
