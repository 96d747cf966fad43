# Writes ip-ranges.mmdb: a few IPv4 and IPv6 ranges and their organizations, in the MaxMind DB
# format (https://maxmind.github.io/MaxMind-DB/): an IPv6 tree with 24-bit records, IPv4 under ::/96.
import ipaddress, struct

RANGES = [
    ('8.8.8.0/24', 'Google LLC'),
    ('1.1.1.0/24', 'Cloudflare, Inc.'),
    ('117.192.0.0/10', 'Bharat Sanchar Nigam Limited'),
    ('2001:4860::/32', 'Google LLC'),
    ('2606:4700::/32', 'Cloudflare, Inc.'),
    ('2409:4000::/22', 'Reliance Jio Infocomm Limited'),
]

def ctrl(kind, size):
    ext = b'' if kind < 8 else bytes([kind - 7])
    first = (kind if kind < 8 else 0) << 5
    if size < 29: return bytes([first | size]) + ext
    if size < 285: return bytes([first | 29]) + ext + bytes([size - 29])
    return bytes([first | 30]) + ext + struct.pack('>H', size - 285)

def enc(v):
    if isinstance(v, str):
        b = v.encode('utf-8'); return ctrl(2, len(b)) + b
    if isinstance(v, dict):
        return ctrl(7, len(v)) + b''.join(enc(k) + enc(x) for k, x in v.items())
    if isinstance(v, list):
        return ctrl(11, len(v)) + b''.join(enc(x) for x in v)
    kind, value = v  # (type, unsigned int): 5 uint16, 6 uint32, 9 uint64
    b = value.to_bytes((value.bit_length() + 7) // 8, 'big')
    return ctrl(kind, len(b)) + b

data, tree = b'', [[None, None]]  # a record is a node index, ('data', offset) or None
for net, org in RANGES:
    n = ipaddress.ip_network(net)
    bits, length = (int(n.network_address), n.prefixlen) if n.version == 6 else (int(n.network_address), n.prefixlen + 96)
    offset, data = len(data), data + enc({'organization': org})
    node = 0
    for i in range(length):
        bit = (bits >> (127 - i)) & 1
        if i == length - 1:
            tree[node][bit] = ('data', offset)
        else:
            if not isinstance(tree[node][bit], int):
                tree.append([None, None]); tree[node][bit] = len(tree) - 1
            node = tree[node][bit]

count = len(tree)
def rec(r):
    return count if r is None else r if isinstance(r, int) else count + 16 + r[1]
out = b''.join(rec(l).to_bytes(3, 'big') + rec(r).to_bytes(3, 'big') for l, r in tree)
meta = {'node_count': (6, count), 'record_size': (5, 24), 'ip_version': (5, 6),
        'database_type': 'IP-Ranges', 'languages': ['en'], 'binary_format_major_version': (5, 2),
        'binary_format_minor_version': (5, 0), 'build_epoch': (9, 1765584000),
        'description': {'en': 'IP ranges and their organizations'}}
with open('ip-ranges.mmdb', 'wb') as f:
    f.write(out + bytes(16) + data + b'\xab\xcd\xefMaxMind.com' + enc(meta))
