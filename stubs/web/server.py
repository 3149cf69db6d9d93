#!/usr/bin/env python3
# STAND-IN: the web services the program reaches on Windows (site favicons, search-engine
# suggestions and the Google AJAX Language API translate service). It is not part of Passer.
# It serves them from 127.0.0.1 only, computing each answer from the data files beside it:
#   words.txt     one word a line: the suggestion word list
#   glossary.tsv  english<TAB>japanese: the word-by-word translation glossary
#
# Usage: python3 stubs/web/server.py PORT        (stops on SIGTERM or Ctrl+C; logs to stderr)
#
#   GET  .../favicon.ico                  16x16 BMP-format .ico, one colour (made here in code)
#   GET  /suggest?q=WORD                  ["WORD", ["word1", ...]] (at most 10, UTF-8)
#   GET  /suggest/ENC?q=WORD              the same; the query is percent-encoded in ENC and the
#                                         answer is in ENC (utf-8, shift_jis, euc-jp); an
#                                         `enc=ENC` query parameter does the same on /suggest
#   POST /ajax/services/language/translate   (and GET/POST at /translate and any path under it)
#        form v=1.0&langpair=en%7Cja&q=TEXT
#        -> {"responseData": {"translatedText": "..."}, "responseDetails": null,
#            "responseStatus": 200}
#   GET  /                                a tiny HTML page (the engine's site URL)
#   anything else                         404
import codecs
import html
import json
import os
import re
import signal
import struct
import sys
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))
WORDS_FILE = os.path.join(HERE, "words.txt")
GLOSSARY_FILE = os.path.join(HERE, "glossary.tsv")
TRANSLATE_PATH = "/ajax/services/language/translate"
MAX_SUGGESTIONS = 10

# Encoding names an engine may declare (EngineInfo.Encoding: UTF-8, Shift_JIS, EUC-JP) ->
# (Python codec, charset name for Content-Type). Windows' and Mono's Shift_JIS is code page 932.
ENCODINGS = {
    "utf-8": ("utf-8", "UTF-8"),
    "utf8": ("utf-8", "UTF-8"),
    "shift_jis": ("cp932", "Shift_JIS"),
    "shift-jis": ("cp932", "Shift_JIS"),
    "sjis": ("cp932", "Shift_JIS"),
    "cp932": ("cp932", "Shift_JIS"),
    "euc-jp": ("euc_jp", "EUC-JP"),
    "euc_jp": ("euc_jp", "EUC-JP"),
    "eucjp": ("euc_jp", "EUC-JP"),
}


def _json_escape_errors(err):
    """Codec error handler: characters the target charset lacks become JSON \\u escapes."""
    out = []
    for ch in err.object[err.start:err.end]:
        for unit in struct.unpack("<%dH" % (len(ch.encode("utf-16-le")) // 2), ch.encode("utf-16-le")):
            out.append("\\u%04x" % unit)
    return "".join(out), err.end


codecs.register_error("jsonescape", _json_escape_errors)


def read_words():
    with open(WORDS_FILE, encoding="utf-8") as f:
        return [w.strip() for w in f if w.strip()]


def read_glossary():
    pairs = []
    with open(GLOSSARY_FILE, encoding="utf-8") as f:
        for line in f:
            parts = line.rstrip("\r\n").split("\t")
            if len(parts) >= 2 and parts[0].strip() and parts[1].strip():
                pairs.append((parts[0].strip(), parts[1].strip()))
    return pairs


def make_icon(bgr=(0xD0, 0x70, 0x20)):
    """A 16x16, 32-bit BMP-format .ico: one plain square of one colour, fully opaque."""
    size = 16
    pixels = bytes([bgr[0], bgr[1], bgr[2], 0xFF]) * (size * size)   # BGRA rows, bottom-up
    and_mask = b"\x00" * (4 * size)                                  # rows padded to 32 bits
    header = struct.pack("<IiiHHIIiiII", 40, size, size * 2, 1, 32, 0,
                         len(pixels) + len(and_mask), 0, 0, 0, 0)
    image = header + pixels + and_mask
    icondir = struct.pack("<HHH", 0, 1, 1)
    entry = struct.pack("<BBBBHHII", size, size, 0, 0, 1, 32, len(image), 6 + 16)
    return icondir + entry + image


def suggest(query):
    q = query.casefold()
    if not q:
        return []
    return [w for w in read_words() if w.casefold().startswith(q)][:MAX_SUGGESTIONS]


def _is_word_char(ch):
    return ch.isalnum() or ch == "_"


def translate(text, source, target):
    glossary = read_glossary()
    if source == "en" and target == "ja":
        table = {en.casefold(): ja for en, ja in glossary}
        return re.sub(r"[A-Za-z]+(?:'[A-Za-z]+)?",
                      lambda m: table.get(m.group(0).casefold(), m.group(0)), text)
    if source == "ja" and target == "en":
        table = {}
        for en, ja in glossary:
            table.setdefault(ja, en)
        keys = sorted(table, key=len, reverse=True)
        pieces = []          # (text, is_translated)
        i = 0
        while i < len(text):
            for k in keys:
                if text.startswith(k, i):
                    pieces.append((table[k], True))
                    i += len(k)
                    break
            else:
                pieces.append((text[i], False))
                i += 1
        out = ""
        for idx, (piece, done) in enumerate(pieces):
            prev_done = idx > 0 and pieces[idx - 1][1]
            # An English word keeps a space from the word or character it touches.
            if out and (done or prev_done) and _is_word_char(out[-1]) and _is_word_char(piece[0]):
                out += " "
            out += piece
        return out
    return text


def macro_safe(text):
    """translatedText as the macro can read it: it cuts the value out between the first two
    double quotes, turns \\u003d and \\u0026 back into = and &, then HTML-decodes. So quotes,
    backslashes and control characters go out as HTML character references, and & and = as
    \\u0026 / \\u003d (as Google's service sent them); the result is still valid JSON."""
    s = html.escape(text, quote=True)
    s = "".join("&#%d;" % ord(c) if c == "\\" or ord(c) < 0x20 else c for c in s)
    return s


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"       # so Mono's "Expect: 100-continue" POSTs are answered
    server_version = "PasserStandIn/1.0"

    def log_message(self, fmt, *args):
        sys.stderr.write("%s - [%s] %s\n" % (self.address_string(),
                                              self.log_date_time_string(), fmt % args))

    # ---- responses ----
    def send_body(self, status, body, content_type):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    def not_found(self):
        self.send_body(404, b"Not Found\n", "text/plain; charset=UTF-8")

    def read_body(self):
        if self.headers.get("Transfer-Encoding", "").lower() == "chunked":
            data = b""
            while True:
                line = self.rfile.readline()
                n = int(line.split(b";")[0].strip() or b"0", 16)
                if n == 0:
                    while self.rfile.readline() not in (b"\r\n", b"\n", b""):
                        pass
                    return data
                data += self.rfile.read(n)
                self.rfile.readline()
        length = int(self.headers.get("Content-Length") or 0)
        return self.rfile.read(length) if length > 0 else b""

    # ---- routing ----
    def do_HEAD(self):
        self.do_GET()

    def do_GET(self):
        self.route(b"")

    def do_POST(self):
        self.route(self.read_body())

    def route(self, body):
        parts = urllib.parse.urlsplit(self.path)
        path = parts.path
        if path.endswith("favicon.ico") and self.command != "POST":
            self.send_body(200, make_icon(), "image/x-icon")
        elif path == TRANSLATE_PATH or path == "/translate" or path.startswith("/translate/"):
            self.do_translate(parts.query, body)
        elif (path == "/suggest" or path.startswith("/suggest/")) and self.command != "POST":
            self.do_suggest(path, parts.query)
        elif path in ("/", "/index.html") and self.command != "POST":
            page = ("<!DOCTYPE html>\n<html><head><meta charset=\"UTF-8\">"
                    "<title>Stand-in site</title>"
                    "<link rel=\"icon\" href=\"/favicon.ico\"></head>\n"
                    "<body><h1>Stand-in site</h1><p>Local stand-in web server for Passer.</p>"
                    "</body></html>\n")
            self.send_body(200, page.encode("utf-8"), "text/html; charset=UTF-8")
        else:
            self.not_found()

    def do_suggest(self, path, query):
        # Percent-decode to raw bytes first, then decode them in the engine's encoding.
        raw = urllib.parse.parse_qs(query, keep_blank_values=True, encoding="latin-1")
        name = path[len("/suggest/"):].strip("/") if path.startswith("/suggest/") else ""
        if not name:
            name = raw.get("enc", ["utf-8"])[0]
        enc = ENCODINGS.get(name.lower())
        if enc is None:
            self.send_body(400, ("unknown encoding: %s\n" % name).encode("utf-8"),
                           "text/plain; charset=UTF-8")
            return
        codec, charset = enc
        if "q" not in raw:
            self.send_body(400, b"missing q\n", "text/plain; charset=UTF-8")
            return
        q = raw["q"][0].encode("latin-1").decode(codec, errors="replace")
        answer = json.dumps([q, suggest(q)], ensure_ascii=False)
        self.send_body(200, answer.encode(codec, errors="jsonescape"),
                       "application/json; charset=" + charset)

    def do_translate(self, query, body):
        ctype = self.headers.get("Content-Type", "")
        m = re.search(r"charset=([\w.:-]+)", ctype, re.I)
        charset = m.group(1) if m else "utf-8"
        try:
            codecs.lookup(charset)
        except LookupError:
            charset = "utf-8"
        form = urllib.parse.parse_qs(query, keep_blank_values=True)
        form.update(urllib.parse.parse_qs(body.decode(charset, errors="replace"),
                                          keep_blank_values=True, encoding=charset,
                                          errors="replace"))
        pair = form.get("langpair", ["en|ja"])[0]
        if "q" not in form:
            self.send_translation(None, "invalid text", 400)
            return
        if "|" not in pair:
            self.send_translation(None, "invalid translation language pair", 400)
            return
        source, target = (p.strip().lower().split("-")[0] for p in pair.split("|", 1))
        text = translate(form["q"][0], source, target)
        self.send_translation({"translatedText": macro_safe(text)}, None, 200)

    def send_translation(self, data, details, status):
        doc = json.dumps({"responseData": data, "responseDetails": details,
                          "responseStatus": status}, ensure_ascii=False)
        doc = doc.replace("&", "\\u0026").replace("=", "\\u003d")
        self.send_body(200, doc.encode("utf-8"), "application/json; charset=UTF-8")


def main():
    if len(sys.argv) != 2 or not sys.argv[1].isdigit():
        sys.stderr.write("usage: server.py PORT\n")
        return 2
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    server.daemon_threads = True

    def stop(signum, frame):
        raise KeyboardInterrupt

    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)      # also when started in the background (SIGINT ignored)
    sys.stderr.write("stand-in web server on http://127.0.0.1:%d/\n" % server.server_port)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    finally:
        server.server_close()
    return 0


if __name__ == "__main__":
    sys.exit(main())
