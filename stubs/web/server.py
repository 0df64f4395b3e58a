#!/usr/bin/env python3
# Stand-in for the web sites that the add-in reads: a static HTTP server on 127.0.0.1 that is
# reached as a proxy, so the add-in's addresses stay as they are. It answers each request with the
# file sites/<host>/<path>, the query kept as part of the file name and "/" served from index.html,
# and 404 when there is no such file. Each request is logged on standard error.
# Usage: server.py PORT (0 takes a free port); the port is printed as the first line.
import http.server
import os
import sys
import urllib.parse

SITES = os.path.join(os.path.dirname(os.path.abspath(__file__)), "sites")


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        name = urllib.parse.unquote(url.path).lstrip("/") or "index.html"
        if url.query:
            name += "?" + urllib.parse.unquote(url.query)
        path = os.path.join(SITES, url.hostname or self.headers["Host"], name)
        if not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
