#!/usr/bin/env python3
"""Writes burst.xnb and tint.xnb beside this script: placeholder MGFX effects for
MonoGame's OpenGL profile (DesktopGL), in the format MonoGame 3.8.3's Effect reads
(MGFX version 10 inside an uncompressed XNB for EffectReader), with the float
parameters the game sets: burst = centerX, centerY, val; tint = r, g, b, p, a.
The game's own shaders are not part of its source, and MonoGame's content builder
can only compile effects with Windows tools, so these stand in for them: one pass
with a GLSL pixel shader that draws the sprite as it is (texture * vertex colour).
The parameters are accepted (SetValue) but not used yet.

There is no vertex shader: with SpriteBatch.Begin(..., effect) the pass keeps
SpriteBatch's own vertex shader, whose outputs (vFrontColor, vTexCoord0) this
pixel shader reads. Run: python3 make_effects.py
"""
import pathlib
import struct
import zlib


def v7(n):  # .NET 7-bit encoded integer
    out = b''
    while n >= 0x80:
        out += bytes([n & 0x7F | 0x80])
        n >>= 7
    return out + bytes([n])


def s(text):  # .NET BinaryWriter string
    b = text.encode()
    return v7(len(b)) + b


def i32(n):
    return struct.pack('<i', n)


def u16(n):
    return struct.pack('<H', n)


GLSL = """#ifdef GL_ES
precision mediump float;
#endif
uniform vec4 ps_uniforms_vec4[%d];
uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;
void main()
{
    gl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
}
"""


def mgfx(params):
    regs = (len(params) + 3) // 4  # floats packed four to a vec4
    code = (GLSL % regs).encode('ascii')
    # one constant buffer: name, size in bytes, (parameter index, byte offset)...
    body = i32(1) + s('ps_uniforms_vec4') + u16(16 * regs) + i32(len(params))
    body += b''.join(i32(i) + u16(4 * i) for i in range(len(params)))
    # one shader: pixel, GLSL text, 0 samplers, uses cbuffer 0, 0 attributes
    body += i32(1) + b'\0' + i32(len(code)) + code + b'\0' + b'\1\0' + b'\0'
    # parameters: class Scalar(0), type Single(3), name, semantic, 0 annotations,
    # 1 row, 1 column, 0 elements, 0 struct members, initial value 0.0
    body += i32(len(params))
    for name in params:
        body += b'\0\3' + s(name) + s('') + i32(0) + b'\1\1' + i32(0) + i32(0)
        body += struct.pack('<f', 0.0)
    # one technique with one pass: no vertex shader (-1), pixel shader 0,
    # no blend/depth-stencil/rasterizer state of its own
    body += i32(1) + s('Technique1') + i32(0) + i32(1) + s('Pass1') + i32(0)
    body += i32(-1) + i32(0) + b'\0\0\0'
    # header: signature, version 10, profile 0 (OpenGL), key (must differ per
    # effect: Effect caches by it), then the body and the signature again
    key = struct.pack('<I', zlib.crc32(body))
    return b'MGFX' + bytes([10, 0]) + key + body + b'MGFX'


def xnb(data):
    reader = 'Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework'
    # 1 type reader (name, version), 0 shared resources, object of reader 1
    content = v7(1) + s(reader) + i32(0) + v7(0) + v7(1) + i32(len(data)) + data
    # 'd' = DesktopGL, XNB version 5, flags 0 (uncompressed), total file size
    return b'XNBd' + bytes([5, 0]) + i32(10 + len(content)) + content


here = pathlib.Path(__file__).resolve().parent
for name, params in [('burst', ['centerX', 'centerY', 'val']),
                     ('tint', ['r', 'g', 'b', 'p', 'a'])]:
    (here / (name + '.xnb')).write_bytes(xnb(mgfx(params)))
    print('wrote', here / (name + '.xnb'))
