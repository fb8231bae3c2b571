# Writes fx_refraction.xnb, a DesktopGL (OpenGL) MGFX effect for MonoGame 3.8.6, because mgcb cannot
# compile effects on Linux. Run: python3 fx_refraction.py
# The pass has only a pixel shader, so SpriteBatch's own vertex shader (varyings vTexCoord0 and
# vFrontColor) stays in use. The sprite (slot 0) is read at its texture coordinate moved by the
# displacement map (slot 1, parameter DisplacementTexture) read at that coordinate plus DisplacementScroll.
import struct, zlib

GLSL = b"""#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif
uniform vec4 ps_uniforms_vec4[1];
uniform sampler2D ps_s0;
uniform sampler2D ps_s1;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;
void main()
{
	vec2 d = texture2D(ps_s1, vTexCoord0.xy + ps_uniforms_vec4[0].xy).xy;
	gl_FragColor = texture2D(ps_s0, vTexCoord0.xy + d * 0.2 - 0.1) * vFrontColor;
}
"""

def s(t):  # BinaryWriter string: 7-bit length, then UTF-8
    b = t.encode(); n = len(b); o = b''
    while n >= 0x80: o += bytes([n & 0x7f | 0x80]); n >>= 7
    return o + bytes([n]) + b

i32 = lambda v: struct.pack('<i', v)

def param(cls, typ, name, rows, cols, data=b''):
    return bytes([cls, typ]) + s(name) + s('') + i32(0) + bytes([rows, cols]) + i32(0) + i32(0) + data

def sampler(slot, name, par):  # Sampler2D, texture and sampler slot, no state of its own
    return bytes([0, slot, slot, 0]) + s(name) + bytes([par])

body = (i32(1) + s('ps_uniforms_vec4') + struct.pack('<h', 16) + i32(1) + i32(0) + struct.pack('<H', 0)
        + i32(1) + b'\0' + s('fx_refraction.fx') + s('RefractionPixelShader') + i32(len(GLSL)) + GLSL
        + bytes([2]) + sampler(0, 'ps_s0', 1) + sampler(1, 'ps_s1', 2) + bytes([1, 0]) + bytes([0])
        + i32(3) + param(1, 3, 'DisplacementScroll', 1, 2, struct.pack('<2f', 0, 0))
        + param(3, 7, 'SpriteTexture', 0, 0) + param(3, 7, 'DisplacementTexture', 0, 0)
        + i32(1) + s('Refraction') + i32(0) + i32(1) + s('Pass1') + i32(0) + i32(-1) + i32(0) + b'\0\0\0'
        + b'MGFX')
mgfx = b'MGFX' + bytes([11, 0]) + i32(zlib.crc32(body) & 0x7fffffff) + body

content = (b'\x01' + s('Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework') + i32(0)
           + b'\x00' + b'\x01' + i32(len(mgfx)) + mgfx)
open(__file__.replace('.py', '.xnb'), 'wb').write(b'XNBd' + bytes([5, 0]) + i32(10 + len(content)) + content)
