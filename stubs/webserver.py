#!/usr/bin/env python3
# Stand-in for the outside web servers the program asks: the update server and news feeds.
# Serves the files of a folder on 127.0.0.1 by the request's path, whatever host the request
# names, so the program's requests reach it through http_proxy=http://127.0.0.1:PORT.
# Usage: webserver.py FOLDER PORT. Each request is recorded in $SIDEBAR_STUB_LOG.
import functools
import http.server
import os
import sys
import urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)

    def log_message(self, format, *args):
        with open(os.environ.get("SIDEBAR_STUB_LOG", "/tmp/sidebar-stubs.log"), "a") as log:
            log.write("webserver " + (format % args) + "\n")


folder, port = sys.argv[1], int(sys.argv[2])
server = http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(Handler, directory=folder))
server.serve_forever()
