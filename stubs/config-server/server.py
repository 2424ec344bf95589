# Stand-in for the game's web configuration server, not the server: serves a folder (this one by default)
# by the request's URL path, also when the request line holds the absolute URI that a proxy gets.
# Usage: python3 server.py [PORT [FOLDER]]
import functools, http.server, os, sys, urllib.parse

class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)

port = int(sys.argv[1]) if len(sys.argv) > 1 else 8080
folder = sys.argv[2] if len(sys.argv) > 2 else os.path.dirname(os.path.abspath(__file__))
http.server.ThreadingHTTPServer(("127.0.0.1", port), functools.partial(Handler, directory=folder)).serve_forever()
