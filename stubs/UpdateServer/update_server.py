#!/usr/bin/env python3
# Stand-in for the update server that Lite (BeldeRex.QuickSQL.Engine/src/JalnoTra/Lite.cs) calls at
# https://updates.example, answering from a folder of installer files.
#
# Folder layout:  <root>/<app guid>/<version>/<installer file>   (one file per version folder)
#   e.g. <root>/0f8fad5b-d9cb-469f-a165-70867728950e/1.2.0.0/QuickSQLSetup-1.2.exe
# File names are unique across the root; a download is found by its name alone.
#
# POST /connect/lite.php   body appguid=<guid>&version=<version>
#   -> version=<v>;md5=<hex>;update=<file mtime, Unix seconds>;download=<file name>
#      for the newest version folder above the posted version,
#      "no_update" when there is none, "not_found" when <root> has no folder for the guid.
# GET /downloads/<file name>  -> the installer file.
#
# Usage (as root, after ./setup):  python3 update_server.py <root>   (listens on 127.0.0.1:443)
import glob, hashlib, os, ssl, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

ROOT = sys.argv[1]
CERT_DIR = "/etc/ssl/updates.example"


def version_key(text):
    return tuple(int(part) for part in text.split("."))


def answer(appguid, version):
    app_dir = next((os.path.join(ROOT, d) for d in os.listdir(ROOT) if d.lower() == appguid.lower()), None)
    if app_dir is None:
        return "not_found"
    newer = [v for v in os.listdir(app_dir) if version_key(v) > version_key(version)]
    if not newer:
        return "no_update"
    newest = max(newer, key=version_key)
    name = sorted(os.listdir(os.path.join(app_dir, newest)))[0]
    path = os.path.join(app_dir, newest, name)
    with open(path, "rb") as f:
        md5 = hashlib.md5(f.read()).hexdigest()
    return f"version={newest};md5={md5};update={int(os.path.getmtime(path))};download={name}"


class Handler(BaseHTTPRequestHandler):
    def send(self, status, data, content_type="text/plain"):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        if self.path != "/connect/lite.php":
            return self.send(404, b"")
        form = parse_qs(self.rfile.read(int(self.headers.get("Content-Length", 0))).decode())
        self.send(200, answer(form["appguid"][0], form["version"][0]).encode())

    def do_GET(self):
        name = os.path.basename(self.path[len("/downloads/"):]) if self.path.startswith("/downloads/") else ""
        found = glob.glob(os.path.join(glob.escape(ROOT), "*", "*", glob.escape(name))) if name else []
        if not found:
            return self.send(404, b"")
        with open(found[0], "rb") as f:
            self.send(200, f.read(), "application/octet-stream")


context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(os.path.join(CERT_DIR, "server.pem"), os.path.join(CERT_DIR, "server.key"))
server = ThreadingHTTPServer(("127.0.0.1", 443), Handler)
server.socket = context.wrap_socket(server.socket, server_side=True)
print("listening", flush=True)
server.serve_forever()
