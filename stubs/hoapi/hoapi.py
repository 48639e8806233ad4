#!/usr/bin/python3
"""Stand-in for the head office API: serves the two calls the Request page makes from data.json.

usage: hoapi.py PORT [SMTPPORT]   (SMTPPORT, when given, replaces the port of the SMTP credential)
"""
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "data.json")))
if len(sys.argv) > 2:
    DATA["EmailCredential"]["Port"] = sys.argv[2]


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        query = parse_qs(url.query)
        if url.path == "/app/api/rest/CCP/Master/FMSEmailCredentialAPI":
            body = {"Data": DATA["EmailCredential"]}
        elif url.path == "/app/api/rest/EmployeeList/GetEmployeeSignature":
            code = query.get("EmpCode", [""])[0]
            body = {"Data": [DATA["Signatures"][code]] if code in DATA["Signatures"] else []}
        else:
            self.send_error(404)
            return
        data = json.dumps(body).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
