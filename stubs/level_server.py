# Stand-in for the game's level server, serving levels/; reached as the game's proxy (http_proxy).
import hashlib, http.server, json, os, sys, urllib.parse

os.chdir(os.path.join(os.path.dirname(os.path.abspath(__file__)), "levels"))

class Handler(http.server.SimpleHTTPRequestHandler):
	def do_GET(self):
		url = urllib.parse.urlsplit(self.path)
		self.path = url.path
		section = urllib.parse.parse_qs(url.query).get("section", [""])[0]
		if url.path != "/services" or not os.path.isdir(section):
			return super().do_GET()
		body = json.dumps({"server_level": [{"link": f"http://{self.headers['Host']}/{section}/{name}",
			"version": hashlib.sha1(open(os.path.join(section, name), "rb").read()).hexdigest()[:12],
			"level": i + 1} for i, name in enumerate(sorted(os.listdir(section)))]}).encode()
		self.send_response(200)
		self.end_headers()
		self.wfile.write(body)

server = http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
print("level server on port", server.server_port, flush=True)
server.serve_forever()
