#!/usr/bin/env python3
"""Stand-in for the mod site http://mods.example/dlMod/, which can't be had here.

Usage: python3 modsite.py PORT
Listens on 127.0.0.1:PORT. It also answers requests sent to it as a proxy (absolute URLs),
so http_proxy or the program's proxy option can point the program's fixed addresses at it.
Serves /dlMod/EMDmodXML.php (the catalogue, built from mods.txt), each mod's zip
(/dlMod/mods/<name>.zip, made from the pack/ folder) and a small picture (/dlMod/img/<id>.bmp).
"""
import io
import os
import struct
import sys
import urllib.parse
import zipfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))


def load_mods():
    mods = []
    with open(os.path.join(HERE, "mods.txt"), encoding="utf-8") as f:
        for line in f:
            if line.strip() and not line.startswith("#"):
                mid, name, author, envi, note, comment = line.rstrip("\n").split("\t")
                mods.append(dict(id=mid, name=name, author=author, envi=envi, note=note, comment=comment))
    return mods


def make_zip(mod):
    """The pack folder's files plus a readme, with fixed dates so the bytes never change."""
    buf = io.BytesIO()
    with zipfile.ZipFile(buf, "w", zipfile.ZIP_DEFLATED) as z:
        z.writestr(zipfile.ZipInfo("readme.txt", (2000, 1, 1, 0, 0, 0)), "%s by %s\n" % (mod["name"], mod["author"]))
        pack = os.path.join(HERE, "pack")
        for root, dirs, files in sorted(os.walk(pack)):
            dirs.sort()
            for name in sorted(files):
                path = os.path.join(root, name)
                arc = os.path.relpath(path, pack).replace(os.sep, "/")
                with open(path, "rb") as f:
                    z.writestr(zipfile.ZipInfo(arc, (2000, 1, 1, 0, 0, 0)), f.read(), zipfile.ZIP_DEFLATED)
    return buf.getvalue()


def make_picture(mod):
    """A 64x48 BMP in a colour of the mod's own."""
    w, h, n = 64, 48, int(mod["id"])
    pixel = bytes(((n * 70) % 256, (n * 130) % 256, (n * 200) % 256))
    data = pixel * w * h
    header = struct.pack("<2sIHHI", b"BM", 54 + len(data), 0, 0, 54)
    info = struct.pack("<IiiHHIIiiII", 40, w, h, 1, 24, 0, len(data), 2835, 2835, 0, 0)
    return header + info + data


def file_name(mod):
    return urllib.parse.quote(mod["name"]) + ".zip"


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        path = urllib.parse.urlsplit(self.path).path
        base = "http://%s/dlMod/" % self.headers.get("Host", "mods.example")
        mods = load_mods()
        if path == "/dlMod/EMDmodXML.php":
            items = []
            for m in mods:
                items.append(
                    "<mod><id>%s</id><nom>%s</nom><auteur>%s</auteur><commentaire>%s</commentaire>"
                    "<image>%s</image><lien>%s</lien><environnement>%s</environnement>"
                    "<taille>%d</taille><note>%s</note></mod>"
                    % (m["id"], escape(m["name"]), escape(m["author"]), escape(m["comment"]),
                       escape(base + "img/" + m["id"] + ".bmp"), escape(base + "mods/" + file_name(m)),
                       m["envi"], len(make_zip(m)), m["note"]))
            return self.send("text/xml", ('<?xml version="1.0" encoding="UTF-8"?>\n<mods>%s</mods>\n' % "".join(items)).encode("utf-8"))
        for m in mods:
            if path == "/dlMod/mods/" + file_name(m):
                return self.send("application/zip", make_zip(m))
            if path == "/dlMod/img/" + m["id"] + ".bmp":
                return self.send("image/bmp", make_picture(m))
        self.send_error(404)

    def send(self, ctype, body):
        self.send_response(200)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
