#!/usr/bin/env python3
"""Stand-in for the servers the two programs talk to, which can't be reached here.

The programs reach it as their HTTP proxy (http_proxy=http://127.0.0.1:PORT), so every URL the
code names stays as it is and is answered here by its path:
- /TDS/data/files/... : the phone update server. Files of stubs/phone/ for GET and HEAD, with
  Content-Length, Last-Modified and byte ranges; 404 where no file is.
- ff_get_data.php, the port 8080 host's "?command" and models.list: the community data server.
  Each answer is computed from the records in stubs/firmware_records.txt plus every record
  posted to ff_post_data.php (the URL-encoded form field "firmware") while this runs.
- anything else under /projects/hwff/ (current_version, updates/...): the files of the --files
  folder, when they are there.

Usage: python3 stubs/server.py [--port 8888] [--files stubs/files]
"""
import argparse
import email.utils
import os
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
PHONE_ROOT = os.path.join(HERE, "phone")
PHONE_PREFIX = "/TDS/data/files/"
FILES_PREFIX = "/projects/hwff/"
# model;date;firmware;changelog;filelist;update;type;size;G;g;v;f, as Utils.SendFirmware joins it
MODEL, G_BIG, G_SMALL, V = 0, 8, 9, 10


class Records:
    def __init__(self, path):
        self.lock = threading.Lock()
        with open(path, encoding="utf-8") as f:
            self.items = [line.rstrip("\n").split(";") for line in f if line.count(";") == 11]

    def add(self, record):
        fields = record.split(";")
        if len(fields) == 12:
            with self.lock:
                self.items.append(fields)

    def snapshot(self):
        with self.lock:
            return list(self.items)


def distinct(values):
    return list(dict.fromkeys(values))


def answer_command(records, query):
    """The community server's answer to one ff_get_data.php query, or None for an unknown one."""
    items = records.snapshot()
    if "get_known_folders" in query:
        return ";".join(distinct(f"{r[MODEL]}/{r[G_BIG]}/{r[G_SMALL]}" for r in items if r[MODEL]))
    if "get_max_v_value" in query:
        return str(max(int(r[V]) for r in items))
    if "get_global_search" in query:
        return ";".join(distinct(f"{r[G_BIG]}/{r[G_SMALL]}" for r in items))
    if "known_v_start" in query and "known_v_end" in query:
        start, end = int(query["known_v_start"][0]), int(query["known_v_end"][0])
        return "\n".join(distinct(r[V] for r in items if start <= int(r[V]) <= end))
    if "get_known_v_values" in query:
        g_big, g_small = query["get_known_v_values"][0].split(",")
        return ";".join(distinct(r[V] for r in items if r[G_BIG] == g_big and r[G_SMALL] == g_small))
    return None


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, format, *args):
        pass

    def send_body(self, status, body, headers=()):
        self.send_response(status)
        for name, value in headers:
            self.send_header(name, value)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    def send_text(self, text):
        self.send_body(200, text.encode("utf-8"), [("Content-Type", "text/plain; charset=utf-8")])

    def send_file(self, root, relative):
        path = os.path.normpath(os.path.join(root, relative))
        if not path.startswith(root + os.sep) or not os.path.isfile(path):
            return self.send_body(404, b"Not Found")
        with open(path, "rb") as f:
            data = f.read()
        headers = [("Last-Modified", email.utils.formatdate(os.path.getmtime(path), usegmt=True)),
                   ("Accept-Ranges", "bytes")]
        status, wanted = 200, self.headers.get("Range", "")
        if wanted.startswith("bytes=") and "-" in wanted and "," not in wanted:
            first, last = wanted[len("bytes="):].split("-")
            if first and int(first) < len(data):
                last = min(int(last) if last else len(data) - 1, len(data) - 1)
                headers.append(("Content-Range", f"bytes {first}-{last}/{len(data)}"))
                status, data = 206, data[int(first):last + 1]
        self.send_body(status, data, headers)

    def handle_request(self, body=""):
        url = urlsplit(self.path)
        path = url.path or "/"
        if path.startswith(PHONE_PREFIX):
            return self.send_file(self.server.phone_root, path[len(PHONE_PREFIX):])
        if path.endswith("/ff_post_data.php"):
            for record in parse_qs(body).get("firmware", []):
                self.server.records.add(record)
            return self.send_text("OK")
        if path.endswith("/models.list"):
            return self.send_text("\n".join(distinct(r[MODEL] for r in self.server.records.snapshot() if r[MODEL])))
        if path == "/" or path.endswith("/ff_get_data.php"):
            answer = answer_command(self.server.records, parse_qs(url.query or body, keep_blank_values=True))
            return self.send_text(answer) if answer is not None else self.send_body(404, b"Not Found")
        if path.startswith(FILES_PREFIX):
            return self.send_file(self.server.files_root, path[len(FILES_PREFIX):])
        self.send_body(404, b"Not Found")

    def do_GET(self):
        self.handle_request()

    def do_HEAD(self):
        self.handle_request()

    def do_POST(self):
        length = int(self.headers.get("Content-Length", "0"))
        self.handle_request(self.rfile.read(length).decode("ascii", "replace"))


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8888)
    parser.add_argument("--files", default=os.path.join(HERE, "files"))
    args = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    server.daemon_threads = True
    server.phone_root = PHONE_ROOT
    server.files_root = os.path.abspath(args.files)
    server.records = Records(os.path.join(HERE, "firmware_records.txt"))
    print(f"listening on 127.0.0.1:{args.port}", flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
