#!/usr/bin/env python3
"""Builds the binary tables of src/Resources from their text sources beside them.
Layout (as ByteArrayInputStream reads it, little-endian): int signature, int version (1), int count,
then per record int id and a string (7-bit varint byte length + bytes).
  config/*.txt   -> *.bytes  (platform config table: id, UTF-8 text)
  messages/*/*.txt -> *.msg  (message table: id, UTF-16LE text)
Source lines: id<TAB>text ('#' starts a comment line; '\\n' in text is a line break).
Run: python3 src/Resources/make_tables.py"""
import os, struct, glob

HERE = os.path.dirname(os.path.abspath(__file__))

def varint(n):
	out = bytearray()
	while True:
		b = n & 0x7f
		n >>= 7
		if n:
			out.append(b | 0x80)
		else:
			out.append(b)
			return bytes(out)

def records(path):
	for line in open(path, encoding="utf-8"):
		line = line.rstrip("\n")
		if not line or line.startswith("#"):
			continue
		key, text = line.split("\t", 1)
		yield int(key), text.replace("\\n", "\n")

def write(src, dst, encoding):
	recs = sorted(records(src))
	data = bytearray(struct.pack("<iii", 0, 1, len(recs)))
	for key, text in recs:
		raw = text.encode(encoding)
		data += struct.pack("<i", key) + varint(len(raw)) + raw
	open(dst, "wb").write(data)

for src in glob.glob(os.path.join(HERE, "config", "*.txt")):
	write(src, src[:-4] + ".bytes", "utf-8")
for src in glob.glob(os.path.join(HERE, "messages", "*", "*.txt")):
	write(src, src[:-4] + ".msg", "utf-16-le")
