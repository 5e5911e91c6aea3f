#!/usr/bin/env python3
"""Writes sample.mpq, a small .mpq file (the meter's download format, as MPQParser reads it):
events with recorded waveform and RMS data, a configuration block, two norm reports (passed,
failed) and long-time data over three days. Run: python3 make_sample_mpq.py [out.mpq]
With --events it writes events.mpq instead: python3 make_sample_mpq.py --events [out.mpq]
With --harmonics it writes instead only the start events and long-time data from 2023-12-28 23:00 over four
days: THD, individual harmonics (U and I), interharmonics, power harmonics and hourly energy
(python3 make_sample_mpq.py harmonics.mpq --harmonics)."""
import math, struct, sys
from datetime import datetime, timedelta

def af(v):                      # SpcAF number, e.g. +2.300E+02
    return '%+.3E' % v

def f32(v, flag=False):         # float32, bit 0 of the first byte is the LTD flag
    b = bytearray(struct.pack('<f', v))
    b[0] = (b[0] | 1) if flag else (b[0] & 0xFE)
    return bytes(b)

def header(eid, t, typ, f, s, text):
    fs = [af(x) for x in (f + [0.0] * 10)[:10]]
    return ';'.join(['%04x' % eid, t.strftime('%Y-%m-%d;%H:%M:%S;') + '%03d' % (t.microsecond // 1000), typ]
                    + fs + [str(x) for x in s] + [text])

def params(d):                  # parameter block: <key><value> lines ending in $
    return ('\r\n'.join(k + v for k, v in d) + '\r\n$').encode('ascii')

def block(eid, dtype, data, nch=0, pre=0, post=0, rate=0):
    return ('%04x\n%s\n%08x\n%s\n%s\n%s\n%s\n' % (eid, dtype, len(data), af(nch), af(pre), af(post), af(rate))).encode() + data

def wave(u, dip_from, dip_to, depth, rate=1600, n=160):
    out = b''
    for i in range(n):
        for ph in range(3):
            a = u * math.sqrt(2) * (depth if dip_from <= i < dip_to and ph == 0 else 1.0)
            out += struct.pack('<f', a * math.sin(2 * math.pi * 50 * i / rate - ph * 2 * math.pi / 3))
    return out

def rms(vals):                  # one value per half cycle, 3 channels
    return b''.join(struct.pack('<f', v) + struct.pack('<f', 230.0) + struct.pack('<f', 230.0) for v in vals)

T0 = datetime(2024, 3, 4, 22, 0, 0)
ev = []
ev.append(header(0, T0, '201', [], [0, 0, 0], '0508013300 1.4.2'))
ev.append(header(1, T0 + timedelta(seconds=1), '203', [], [0, 0, 0], 'Parameter setup'))
ev.append(header(2, datetime(2024, 3, 5, 8, 15, 30, 250000), '020',
                 [0, 0.06, 161.0, 70.0, 230.0, 0, 0, 2, 0, 0], [1600, 2, 6], 'Sag'))
ev.append(header(3, datetime(2024, 3, 5, 14, 2, 11, 500000), '030',
                 [1, 0.04, 262.2, 114.0, 230.0, 0, 0, 1, 0, 0], [1600, 2, 6], 'Swell'))
ev.append(header(4, datetime(2024, 3, 6, 3, 40, 0, 10000), '040',
                 [2, 120.0, 0, 0, 230.0, 0, 650.0, 1, 0, 0], [1600, 2, 6], 'Transient'))
ev.append(header(5, datetime(2024, 3, 6, 11, 0, 0), '000',
                 [0, 1.5, 2.0, 0.9, 230.0, 0, 0, 2, 0, 0], [0, 0, 0], 'Short interruption'))
ev.append(header(6, datetime(2024, 3, 7, 0, 0, 5), '050', [0, 0, 0, 0, 0, 0, 0, 0, 0, 7], [0, 0, 0], 'Report'))
ev.append(header(7, datetime(2024, 3, 7, 0, 0, 6), '051', [1, 0, 0, 1, 0, 0, 0, 0, 0, 7], [0, 0, 0], 'Report'))

config = params([('AH', 'Feeder 12\0'), ('AJ', 'PQ100\0'), ('G0', '0508013300\0'), ('C8', 'EN 50160 LV\0'),
                 ('B3', af(230)), ('BH', '0')])
def report(passed):
    p = [('C8', 'EN 50160 LV\0'), ('B3', af(230)), ('G2', '2024-02-29;00:00:00;000'), ('G3', '2024-03-07;00:00:00;000')]
    p += [('H%d' % i, '1' if passed or i not in (1, 3) else '0') for i in range(8)]
    p += [('H8', af(1)), ('H9', af(0)), ('HA', af(1)), ('HB', af(1)), ('HC', af(1))]
    return params(p)

blocks = [block(1, '64', config),
          block(2, '01', wave(230, 60, 100, 0.7), 3, 20, 80, 1600), block(2, '00', rms([230] * 4 + [161] * 4 + [230] * 2), 3, 20, 80, 100),
          block(3, '01', wave(230, 60, 90, 1.14), 3, 20, 80, 1600), block(3, '00', rms([230] * 4 + [262] * 3 + [230] * 3), 3, 20, 80, 100),
          block(4, '01', wave(230, 70, 72, 2.8), 3, 20, 80, 1600),
          block(6, '14', report(True)), block(7, '14', report(False))]
HARM = '--harmonics' in sys.argv
TABS = '--tabs' in sys.argv     # tabs.mpq (python3 make_sample_mpq.py tabs.mpq --tabs): the start events, the configuration
if HARM or TABS:                # with general input 1's name and unit and 25 hourly values of each kind the viewer's tabs show
    ev, blocks = ev[:2], blocks[:1]
if TABS:
    blocks = [block(1, '64', config[:-1] + b'ATTemperature\0\r\nAXdegC\0\r\n$')]
body = ('%04x\n' % len(ev) + '\n'.join(ev) + '\n$').encode()
for i, b in enumerate(blocks):
    body += ('%04x\n' % (len(blocks) - i)).encode() + b
body += b'0000\n0000\n00\n00000000\n+0.000E+00\n+0.000E+00\n+0.000E+00\n+0.000E+00\n'

N = 51                          # hourly values from 2024-03-04 22:00: two full days (5th and 6th)
def ltd(lid, descr, vtype, info, chans, n=N, rate=3600, t0=T0):
    data = b''
    for i in range(n):
        for c in chans:
            v = c(i)
            data += struct.pack('<d', v) if vtype == '01' else f32(*(v if isinstance(v, tuple) else (v,)))
    return ('%s\n%x\n%08x\n%s\n' % (lid, descr, len(data), vtype)).encode(), \
           info.ljust(32).encode() + b'\n' + b'0508013300'.ljust(16, b'\0') + b'\n' + \
           ('%s\n%s\n' % (af(rate), t0.strftime('%Y-%m-%d;%H:%M:%S;000'))).encode() + data

day = lambda i: math.sin(2 * math.pi * (i + 22) / 24)
volt = [f(ph) for ph in range(3) for f in (lambda ph: lambda i: 230 + 3 * day(i) + ph,
                                           lambda ph: lambda i: 225 + 3 * day(i) + ph,
                                           lambda ph: lambda i: 235 + 3 * day(i) + ph)]
curr = [f(ph) for ph in range(4) for f in (lambda ph: lambda i: (0 if ph == 3 else 40) + 20 * day(i),
                                           lambda ph: lambda i: (0 if ph == 3 else 30) + 15 * day(i),
                                           lambda ph: lambda i: (1 if ph == 3 else 55) + 25 * day(i))]
freq = [lambda i: (50.0 + 0.02 * day(i), i == 10)]          # value 10 is flagged
thd = [lambda i, ph=ph: 2.0 + 0.5 * day(i) + 0.1 * ph for ph in range(3)]
harm = [lambda i, h=h: 230.0 * [1, 0.003, 0.02, 0.002, 0.03][h - 1] for ph in range(3) for h in range(1, 6)]
pst = [lambda i, ph=ph: 0.3 + 0.1 * ph for ph in range(3)]
energy = [lambda i: 1000.0 + 50 * i, lambda i: 10.0 + i, lambda i: 300.0 + 20 * i, lambda i: 5.0]
ltds = [ltd('0001', 0, '00', 'Voltage', volt), ltd('0010', 0, '00', 'Current', curr),
        ltd('0003', 0, '00', 'Frequency', freq), ltd('0005', 0, '00', 'THD U', thd),
        ltd('000C', 5, '00', 'Harmonics U', harm), ltd('0009', 0, '00', 'Pst', pst),
        ltd('001A', 0, '01', 'Energy', energy)]
if HARM:                        # every 6 h (inter- and power harmonics daily), energy every hour
    T1 = datetime(2023, 12, 28, 23, 0, 0)
    hday = lambda i: math.sin(2 * math.pi * i / 4)
    thd = [lambda i, ph=ph: 2.0 + 0.5 * hday(i) + 0.1 * ph for ph in range(3)]
    harm_u = [lambda i, ph=ph, h=h: 230.0 if h == 1 else 230.0 * (0.04 if h % 2 else 0.005) / h * (3 + ph + hday(i))
              for ph in range(3) for h in range(1, 16)]
    harm_i = [lambda i, ph=ph, h=h: 50.0 if h == 1 else 50.0 * 0.2 / h * (1 + 0.2 * ph + 0.5 * hday(i))
              for ph in range(4) for h in range(1, 8)]
    inter = [lambda i, ph=ph, h=h: 0.1 * (1 + ph) / h + 0.02 * hday(i) for ph in range(3) for h in range(1, 51)]
    pow_pq = [lambda i, ph=ph, h=h, q=q: (8.0 if q else 20.0) / h ** 2 * (1 + 0.1 * ph) + 0.2 * hday(i)
              for ph in range(3) for h in range(1, 26) for q in (0, 1)]
    use = lambda i: 40 + 20 * math.sin(2 * math.pi * i / 24) + 10 * (i // 24)       # kWh in hour i
    energy = [lambda i: 1000.0 + sum(use(k) for k in range(i)), lambda i: 10.0 + 2 * i,
              lambda i: 300.0 + sum(use(k) / 4 for k in range(i)), lambda i: 5.0 + 0.5 * i]
    ltds = [ltd('001A', 0, '01', 'Energy', energy, 98, 3600, T1),        # first: the parser looks for "Voltage" or "Energy"
            ltd('0005', 0, '00', 'THD U', thd, 17, 21600, T1), ltd('000C', 15, '00', 'Harmonics U', harm_u, 17, 21600, T1),
            ltd('0011', 7, '00', 'Harmonics I', harm_i, 17, 21600, T1), ltd('0016', 50, '00', 'Interharmonics', inter, 5, 86400, T1),
            ltd('001B', 25, '00', 'Power harmonics', pow_pq, 5, 86400, T1)]
if TABS:
    ph3 = lambda f: [lambda i, ph=ph: f(i, ph) for ph in range(3)]
    p = lambda i, ph: 8000.0 + 4000 * day(i) + 500 * ph
    power = [f for ph in range(3) for f in (lambda i, ph=ph: p(i, ph), lambda i: 2000.0,
                                            lambda i, ph=ph: math.hypot(p(i, ph), 2000.0))]
    power += [lambda i: sum(p(i, ph) for ph in range(3)), lambda i: 6000.0, lambda i: sum(math.hypot(p(i, ph), 2000.0) for ph in range(3))]
    pf = [lambda i, k=k: 0.95 + 0.02 * day(i) + 0.01 * (k % 2) for k in range(8)]
    ub = [lambda i: 0.8 + 0.3 * day(i), lambda i: 230.0 + day(i), lambda i: 1.8 + 0.7 * day(i), lambda i: 0.4]
    ltds = [ltd(*a, n=25) for a in [('0001', 0, '00', 'Voltage', volt), ('0010', 0, '00', 'Current', curr),
            ('0003', 0, '00', 'Frequency', freq), ('0005', 0, '00', 'THD U', thd),
            ('0013', 0, '00', 'THD I', [lambda i, ph=ph: 6.0 + 2 * day(i) + ph for ph in range(4)]),
            ('0009', 0, '00', 'Pst', pst), ('000A', 0, '00', 'Plt', ph3(lambda i, ph: 0.25 + 0.1 * ph)),
            ('0018', 0, '00', 'Pstx', ph3(lambda i, ph: 0.35 + 0.1 * ph)), ('0019', 0, '00', 'Ifl', ph3(lambda i, ph: 0.5 + 0.2 * day(i))),
            ('0007', 0, '00', 'Unbalance', ub), ('0012', 0, '00', 'Power', power), ('0008', 0, '00', 'PF', pf),
            ('0014', 0, '00', 'General inputs', [lambda i, k=k: 20.0 + 5 * day(i) + 10 * k for k in range(4)]),
            ('001A', 0, '01', 'Energy', energy)]]
body += ('%04x\n' % len(ltds)).encode()
for i, (head, rest) in enumerate(ltds):
    body += head + rest + ('%04x\n' % (len(ltds) - 1 - i)).encode()
if sys.argv[1:2] != ['--events']:
    open(sys.argv[1] if len(sys.argv) > 1 else 'sample.mpq', 'wb').write(body)
    sys.exit()

# --events [events.mpq]: events of more kinds, no long-time data. A sag (phase 3, upstream), a digital
# trig with RMS and digital-input data, a DC trig with 5 Hz and 1 Hz DC/AC data, a transient with a
# waveform of data type 0D (U1-U4, I1-I4, then the min and max of U1, U2 and U3); a swell whose data block is missing and a long interruption without data; reports: a
# complete passed one, a complete failed one (latest) and an incomplete passed one (3 days).
def chans(n, rows):             # rows of n channel values, float32 interleaved
    return b''.join(struct.pack('<%df' % n, *r) for r in rows)

digit = chans(4, [(1.0 if i >= 20 else 0.0, 1.0, 0.0 if i >= 20 else 1.0, 1.0 if 20 <= i < 40 else 0.0) for i in range(100)])
dc = lambda n, step: chans(16, [[10.0 * (c + 1) + (step if i >= n // 2 else 0.0) for c in range(16)] for i in range(n)])
u = struct.unpack('<480f', wave(230, 70, 72, 3.1))
transient = chans(14, [u[3 * i:3 * i + 3] + (0.0,) * 5 + sum(((v - 5.0, v + 5.0) for v in u[3 * i:3 * i + 3]), ()) for i in range(160)])
ev = [header(0, T0, '201', [], [0, 0, 0], '0508013300 1.4.2'),
      header(1, T0 + timedelta(seconds=1), '203', [], [0, 0, 0], 'Parameter setup'),
      header(2, datetime(2024, 3, 5, 7, 30, 0, 500000), '020', [2, 0.12, 184.0, 80.0, 230.0, 0, 0, 1, 0, 0], [1600, 2, 6], 'Sag'),
      header(3, datetime(2024, 3, 5, 9, 12, 3), '080', [1, 0, 0, 0, 0, 0, 0, 0, 0, 0], [1000, 2, 8], 'Digital input'),
      header(4, datetime(2024, 3, 5, 10, 0, 0), '036', [0, 0, 0, 0, 0, 0, 0, 0, 0, 0], [5, 1, 5], 'DC trig'),
      header(5, datetime(2024, 3, 5, 12, 0, 0), '040', [1, 250.0, 0, 0, 230.0, 0, 720.0, 1, 0, 0], [1600, 2, 6], 'Transient'),
      header(6, datetime(2024, 3, 5, 13, 0, 0), '030', [0, 0.05, 255.0, 111.0, 230.0, 0, 0, 2, 0, 0], [1600, 2, 6], 'Swell'),
      header(7, datetime(2024, 3, 5, 14, 0, 0), '010', [1, 240.0, 0, 0, 230.0, 0, 0, 0, 0, 0], [0, 0, 0], 'Long interruption'),
      header(8, datetime(2024, 3, 7, 0, 0, 5), '050', [0, 0, 0, 0, 0, 0, 0, 0, 0, 7], [0, 0, 0], 'Report'),
      header(9, datetime(2024, 3, 14, 0, 0, 5), '051', [1, 0, 0, 1, 0, 0, 0, 0, 0, 7], [0, 0, 0], 'Report'),
      header(10, datetime(2024, 3, 10, 0, 0, 5), '050', [0, 0, 0, 0, 0, 0, 0, 0, 0, 3], [0, 0, 0], 'Report')]
blocks = [block(1, '64', config),
          block(2, '01', wave(230, 60, 100, 0.8), 3, 20, 80, 1600), block(2, '00', rms([230] * 4 + [184] * 4 + [230] * 2), 3, 20, 80, 100),
          block(3, '00', rms([230] * 10), 3, 20, 80, 100), block(3, '0C', digit, 4, 20, 80, 1000),
          block(4, '0E', dc(10, 5.0), 16, 1000, 1000, 5), block(4, '0F', dc(6, 2.0), 16, 3000, 3000, 1),
          block(5, '0D', transient, 14, 20, 80, 1600),
          block(8, '14', report(True)), block(9, '14', report(False)), block(10, '14', report(True))]
body = ('%04x\n' % len(ev) + '\n'.join(ev) + '\n$').encode()
for i, b in enumerate(blocks):
    body += ('%04x\n' % (len(blocks) - i)).encode() + b
body += b'0000\n0000\n00\n00000000\n+0.000E+00\n+0.000E+00\n+0.000E+00\n+0.000E+00\n'
open(sys.argv[2] if len(sys.argv) > 2 else 'events.mpq', 'wb').write(body)
