#!/usr/bin/env python3
"""Writes the placeholder XACT audio files beside this script:
sfxproj.xgs, sfx.xwb + sfx.xsb, vox.xwb + vox.xsb and music.xwb + music.xsb.

Why placeholders: the game's real sounds are not part of the source, and no tool on this
machine writes XACT files, so this script writes minimal ones in the layout that
MonoGame 3.8.3's AudioEngine, WaveBank and SoundBank readers accept.
- Each wave bank holds one silent PCM wave (0.2 s, mono, 16-bit); its bank name inside the
  .xwb ("sfx", "vox", "music") is the name its sound bank refers to.
- Each sound bank has one cue per name the code plays; every cue uses the silent wave.
- Categories are Global, Default and Music. sfx and vox cues play once in Default; music
  cues are in Music (Sound.SetMusicVolume) and loop forever, so a track stays playing
  until it is paused or stopped.
- The cue variables Distance and OrientationAngle exist because Cue.Apply3D sets them.
Standard library only. Run `python3 make_banks.py` and commit the seven files it writes.
"""
import os
import struct

HERE = os.path.dirname(os.path.abspath(__file__))
RATE, SAMPLES = 22050, 4410  # 0.2 s
CATEGORIES = ["Global", "Default", "Music"]
# bank name: (category index, loops forever, cue names)
BANKS = {
    "sfx": (1, False, "select confirm accept cancel hit pottery"),
    "vox": (1, False, "applebud appleattack appledie applehit bananaattack bananadie"
                      " bananahit orangeattack orangedie orangehit grapeattack grapehit"
                      " grapesdie candyattack candydie candyhit candytaunt candyyum"
                      " bigcandyattack bigcandydie bigcandyhit bigcandytaunt"),
    "music": (2, True, "soft beat jungo"),
}
ZERO_DB = 0xB4  # XACT's byte encoding of a 0 dB volume


def save(name, data):
    with open(os.path.join(HERE, name), "wb") as f:
        f.write(data)


def names(strings):
    return b"".join(s.encode("ascii") + b"\0" for s in strings)


def settings():
    """sfxproj.xgs: a 77-byte header, then categories, variables and their names."""
    # name, flags (1 public, 4 per-cue instance), initial, min, max
    variables = [("Distance", 5, 0.0, 0.0, 3.4e38), ("OrientationAngle", 5, 0.0, 0.0, 180.0)]
    cats = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0, ZERO_DB, 3 if c == "Music" else 2)
                    for c in CATEGORIES)  # no instance limit, no fades, 0 dB, public
    vars_ = b"".join(struct.pack("<Bfff", *v[1:]) for v in variables)
    cat_at = 77
    var_at = cat_at + len(cats)
    cat_names_at = var_at + len(vars_)
    var_names_at = cat_names_at + len(names(CATEGORIES))
    head = struct.pack("<4sHHHIIB7H11I", b"XGSF", 46, 42, 0, 0, 0, 1,
                       len(CATEGORIES), len(variables), 0, 0, 0, 0, 0,  # no RPC curves or DSP
                       cat_at, var_at, 0, 0, 0, 0, cat_names_at, var_names_at, 0, 0, 0)
    return head + cats + vars_ + names(CATEGORIES) + names(v[0] for v in variables)


def wave_bank(bank):
    """.xwb (version 46): header with 5 segments, bank data, one entry, silent samples."""
    data = bytes(SAMPLES * 2)
    # format bits: codec 0 (PCM), 1 channel, sample rate, block align 2, bit 31 = 16-bit
    fmt = 0 | (1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31)
    bank_data = struct.pack("<II64sIIIIQ", 0, 1, bank.encode(), 24, 0, 4, 0, 0)
    entry = struct.pack("<6I", SAMPLES << 4, fmt, 0, len(data), 0, 0)
    meta_at = 52 + len(bank_data)
    data_at = meta_at + len(entry)
    segments = [(52, len(bank_data)), (meta_at, len(entry)), (0, 0), (0, 0), (data_at, len(data))]
    head = struct.pack("<4sII10I", b"WBND", 46, 44, *[n for s in segments for n in s])
    return head + bank_data + entry + data


def sound_bank(bank, category, loops, cues):
    """.xsb (version 43): header, wave bank name, cue names, simple cues, one shared sound."""
    cues = cues.split()
    # sound: flags (1 = complex), category, volume, pitch, priority, filter
    if not loops:  # simple sound: track 0 of wave bank 0, played once
        sound = struct.pack("<BHBhBH", 0, category, ZERO_DB, 0, 0, 0) + struct.pack("<HB", 0, 0)
    else:  # complex sound with one clip whose play-wave event loops 255 (= forever) times
        sound = struct.pack("<BHBhBH", 1, category, ZERO_DB, 0, 0, 0) + b"\1"
    head_len = 74 + 64
    wb_names_at = head_len
    cue_names_at = wb_names_at + 64
    cue_names = names(cues)
    simple_at = cue_names_at + len(cue_names)
    sound_at = simple_at + 5 * len(cues)
    if loops:
        clip_events_at = sound_at + len(sound) + 9
        sound += struct.pack("<BIHH", ZERO_DB, clip_events_at, 0, 0)
        # 1 event: id 1 (play wave) at time 0; flags, track 0, wave bank 0, loops 255, no pan
        sound += struct.pack("<BIHBBHBBHH", 1, 1, 0, 0, 0, 0, 0, 255, 0, 0)
    head = struct.pack("<4sHHHIIB4HB3H10I64s", b"SDBK", 46, 43, 0, 0, 0, 1,
                       len(cues), 0, 0, len(cues), 1, 1, len(cue_names), 0,
                       simple_at, 0, cue_names_at, 0, 0, 0, wb_names_at, 0, 0, sound_at,
                       bank.encode())
    simple = b"".join(struct.pack("<BI", 0, sound_at) for _ in cues)
    return head + struct.pack("64s", bank.encode()) + cue_names + simple + sound


save("sfxproj.xgs", settings())
for bank, (category, loops, cues) in BANKS.items():
    save(bank + ".xwb", wave_bank(bank))
    save(bank + ".xsb", sound_bank(bank, category, loops, cues))
print("wrote sfxproj.xgs and", ", ".join(b + ".xwb/.xsb" for b in BANKS))
