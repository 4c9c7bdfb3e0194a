#!/usr/bin/env python3
"""Stand-in for the game's leaderboard server: a POST of name, email and score stores the entry and
answers its rank with the best five; a GET answers the best five alone. The boards read five rows
by index, so the board is filled up to five with empty rows. Entries live in memory.

python3 stubs/leaderboard.py PORT
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs

entries = []


def board():
    best = sorted(entries, key=lambda entry: -entry["score"])[:5]
    rows = [{"name": entry["name"], "score": str(entry["score"])} for entry in best]
    return rows + [{"name": "", "score": ""}] * (5 - len(rows))


class Handler(BaseHTTPRequestHandler):
    def answer(self, data):
        body = json.dumps(data).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass

    def do_GET(self):
        self.answer({"board": board()})

    def do_POST(self):
        form = parse_qs(self.rfile.read(int(self.headers["Content-Length"])).decode())
        entry = {"name": form["name"][0], "email": form["email"][0], "score": int(form["score"][0])}
        entries.append(entry)
        rank = 1 + sum(other["score"] > entry["score"] for other in entries)
        self.answer({"rank": str(rank), "board": board()})


HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
