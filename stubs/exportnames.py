#!/usr/bin/env python3
"""Gives the stand-in's exports their decorated names.

The GNU linkers read "@" in a symbol name as a symbol version, so interface.c spells each "@"
of an exported name as "#". This turns those "#" back into "@" in the library's dynamic string
table and rebuilds its SysV symbol hash table (the library is linked with --hash-style=sysv),
so that dlsym finds the decorated names.
"""
import struct
import sys


def elf_hash(name):
    h = 0
    for c in name:
        h = ((h << 4) + c) & 0xFFFFFFFF
        g = h & 0xF0000000
        if g:
            h ^= g >> 24
        h &= ~g & 0xFFFFFFFF
    return h


def main(path):
    data = bytearray(open(path, "rb").read())
    shoff, = struct.unpack_from("<Q", data, 0x28)
    shentsize, shnum = struct.unpack_from("<HH", data, 0x3A)
    sections = {}
    for i in range(shnum):
        name, kind, _, _, offset, size, link, _, _, entsize = struct.unpack_from("<IIQQQQIIQQ", data, shoff + i * shentsize)
        sections[kind] = (offset, size, link, entsize)
    dynsym = sections[11]  # SHT_DYNSYM
    hashsec = sections[5]  # SHT_HASH
    dynstr_offset = struct.unpack_from("<IIQQQQ", data, shoff + dynsym[2] * shentsize)[4]
    names = []
    for i in range(dynsym[1] // dynsym[3]):
        start = dynstr_offset + struct.unpack_from("<I", data, dynsym[0] + i * dynsym[3])[0]
        end = data.index(0, start)
        if data[start:start + 1] == b"?":
            data[start:end] = data[start:end].replace(b"#", b"@")
        names.append(bytes(data[start:end]))
    nbucket, nchain = struct.unpack_from("<II", data, hashsec[0])
    buckets = [0] * nbucket
    chains = [0] * nchain
    for index in range(1, len(names)):
        h = elf_hash(names[index]) % nbucket
        chains[index] = buckets[h]
        buckets[h] = index
    struct.pack_into("<%dI" % (nbucket + nchain), data, hashsec[0] + 8, *(buckets + chains))
    open(path, "wb").write(data)


main(sys.argv[1])
