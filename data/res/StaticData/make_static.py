#!/usr/bin/env python3
"""Writes the binary static data tables (*.bytes) of this folder in the layouts the game's loaders
read (XQFileStream: little-endian integers, a bool as one byte, a string as a ushort byte length
and UTF-8 bytes; a table as a ushort count and its records). Run: python3 make_static.py"""
import os, struct

HERE = os.path.dirname(os.path.abspath(__file__))

class W:
    def __init__(self): self.b = bytearray()
    def u8(self, v): self.b += struct.pack('<B', v); return self
    def b1(self, v): return self.u8(1 if v else 0)
    def i16(self, v): self.b += struct.pack('<h', v); return self
    def u16(self, v): self.b += struct.pack('<H', v); return self
    def i32(self, v): self.b += struct.pack('<i', v); return self
    def u32(self, v): self.b += struct.pack('<I', v); return self
    def s(self, v):
        e = v.encode('utf-8'); self.u16(len(e)); self.b += e; return self
    def table(self, rows, fn):
        self.u16(len(rows))
        for r in rows: fn(self, *r)
        return self
    def save(self, name):
        with open(os.path.join(HERE, name), 'wb') as f: f.write(bytes(self.b))

# Sex_Type: 0 none, 1 male, 2 female. ItemCloth_Type slots: 0 hair, 2 body, 4 leg, 5 cap, 14 feet, 17 suit.
# Item type bytes: [class 1 equip / 2 expendable / 3 numerical, kind, slot].
ITEMS = [
    # id, (class, kind, slot), name, intro, atlas, icon, sex, seconds (-1 for ever), colour, cloth effect, new, old effect, hidden slots, genes
    (10101, (1, 1, 0), "Spiky Hair", "A bold spiky cut.", "Icon_Cloth", "hair_10101", 1, -1, 0, 0, True, False, [], []),
    (10102, (1, 1, 0), "Long Curls", "Soft curls to the shoulder.", "Icon_Cloth", "hair_10102", 2, -1, 0, 0, True, False, [], []),
    (10201, (1, 1, 2), "Denim Jacket", "A worn blue jacket.", "Icon_Cloth", "body_10201", 1, -1, 1, 1, False, False, [], []),
    (10202, (1, 1, 2), "Pink Blouse", "A light summer blouse.", "Icon_Cloth", "body_10202", 2, -1, 2, 1, False, False, [], []),
    (10401, (1, 1, 4), "Cargo Pants", "Loose pants with pockets.", "Icon_Cloth", "leg_10401", 1, 604800, 0, 0, False, False, [], []),
    (10402, (1, 1, 4), "Pleated Skirt", "A short pleated skirt.", "Icon_Cloth", "leg_10402", 2, 604800, 0, 0, False, False, [], []),
    (11401, (1, 1, 14), "Sneakers", "White canvas sneakers.", "Icon_Cloth", "feet_11401", 0, -1, 0, 0, False, False, [], []),
    (11701, (1, 1, 17), "Stage Suit", "A sparkling suit for the stage.", "Icon_Cloth", "suit_11701", 0, 2592000, 3, 2, True, False, [2, 4], []),
    # The basic cloths a new role is dressed in (its default cloths; the mall does not sell them).
    (10001, (1, 1, 0), "Basic Crop", "A plain short cut.", "Icon_Cloth", "hair_10001", 1, -1, 0, 0, False, False, [], []),
    (10002, (1, 1, 0), "Basic Bob", "A plain bob.", "Icon_Cloth", "hair_10002", 2, -1, 0, 0, False, False, [], []),
    (10003, (1, 1, 2), "Basic Tee", "A plain white tee.", "Icon_Cloth", "body_10003", 1, -1, 0, 0, False, False, [], []),
    (10004, (1, 1, 2), "Basic Top", "A plain white top.", "Icon_Cloth", "body_10004", 2, -1, 0, 0, False, False, [], []),
    (10005, (1, 1, 4), "Basic Shorts", "Plain grey shorts.", "Icon_Cloth", "leg_10005", 1, -1, 0, 0, False, False, [], []),
    (10006, (1, 1, 4), "Basic Skirt", "A plain grey skirt.", "Icon_Cloth", "leg_10006", 2, -1, 0, 0, False, False, [], []),
    (10007, (1, 1, 14), "Basic Shoes", "Plain canvas shoes.", "Icon_Cloth", "feet_10007", 0, -1, 0, 0, False, False, [], []),
    (20001, (1, 2, 1), "Silver Ring", "A wedding ring for two.", "Icon_Badge", "ring_20001", 0, -1, 0, 0, False, False, [], [(1, 100, 0, "")]),
    (20003, (1, 2, 1), "Gold Ring", "A golden wedding ring for two.", "Icon_Badge", "ring_20003", 0, -1, 0, 0, False, False, [], [(1, 200, 0, "")]),
    (20002, (1, 2, 3), "VIP Badge", "Shows the VIP mark.", "Icon_Badge", "badge_20002", 0, 2592000, 0, 0, False, False, [], [(2, 1, 0, "")]),
    # Ids the game's code names: 31003 rename card, 31012-31014 dance group resources, 31017 couple
    # card, 31018 wedding card, 31019 divorce card, 31020/31021 studio cards, 31024/31025 festival
    # wish and bless items, 31030 the live room's vote card, 32001/32002 the small and big speakers.
    (31003, (2, 1, 0), "Rename Card", "Changes your role name once.", "Icon_Item", "item_31003", 0, 0, 0, 0, False, False, [], []),
    (31012, (2, 1, 0), "Group Brick", "Builds up a dance group.", "Icon_Item", "item_31012", 0, 0, 0, 0, False, False, [], []),
    (31013, (2, 1, 0), "Group Lamp", "Lights up a dance group.", "Icon_Item", "item_31013", 0, 0, 0, 0, False, False, [], []),
    (31014, (2, 1, 0), "Group Banner", "Shows off a dance group.", "Icon_Item", "item_31014", 0, 0, 0, 0, False, False, [], []),
    (31017, (2, 1, 0), "Love Letter", "Asks someone to be your couple.", "Icon_Item", "item_31017", 0, 0, 0, 0, False, False, [], []),
    (31018, (2, 1, 0), "Wedding Card", "Needed to hold a wedding.", "Icon_Item", "item_31018", 0, 0, 0, 0, False, False, [], []),
    (31019, (2, 1, 0), "Parting Letter", "Ends a couple at once.", "Icon_Item", "item_31019", 0, 0, 0, 0, False, False, [], []),
    (31020, (2, 1, 0), "Studio Card", "Opens or renews a photo studio.", "Icon_Item", "item_31020", 0, 0, 0, 0, False, False, [], []),
    (31021, (2, 1, 0), "Energy Card", "Plays a timed group pose in a studio.", "Icon_Item", "item_31021", 0, 0, 0, 0, False, False, [], []),
    (31024, (2, 1, 0), "Wish Star", "Makes a festival wish.", "Icon_Item", "item_31024", 0, 0, 0, 0, False, False, [], []),
    (31025, (2, 1, 0), "Bless Card", "Sends a festival blessing.", "Icon_Item", "item_31025", 0, 0, 0, 0, False, False, [], []),
    # The luck draw's card and coin (the server stand-in's draw names them).
    (31026, (2, 1, 0), "Lucky Card", "Draws once at the luck draw.", "Icon_Item", "item_31026", 0, 0, 0, 0, False, False, [], []),
    (31027, (2, 1, 0), "Lucky Coin", "Trades for prizes at the luck draw.", "Icon_Item", "item_31027", 0, 0, 0, 0, False, False, [], []),
    (31030, (2, 1, 0), "Vote Card", "One vote for a live room's dancer.", "Icon_Item", "item_31030", 0, 0, 0, 0, False, False, [], []),
    # Potions that put a buff on the role, used from the bag (genes: 1001 experience, percent more, for seconds; 7002 the
    # transform, the transform id of TransformAni.bytes, for seconds).
    (31031, (2, 1, 0), "Exp Potion", "Half again as much experience for an hour.", "Icon_Item", "item_31031", 0, 0, 0, 0, False, False, [], [(1001, 50, 3600, "")]),
    (31032, (2, 1, 0), "Cat Potion", "Turns you into a cat for a day.", "Icon_Item", "item_31032", 0, 0, 0, 0, False, False, [], [(7002, 1, 86400, "")]),
    (32001, (2, 1, 0), "Small Speaker", "Speaks on the global channel.", "Icon_Item", "item_32001", 0, 0, 0, 0, False, False, [], []),
    (32002, (2, 1, 0), "Big Speaker", "Speaks to the whole server.", "Icon_Item", "item_32002", 0, 0, 0, 0, False, False, [], []),
    (32003, (2, 1, 0), "Star Speaker", "A big speaker with a starry line.", "Icon_Item", "item_32003", 0, 0, 0, 0, False, False, [], []),
    (34001, (2, 2, 0), "Kitty Egg", "Hatches into a kitty.", "Icon_Pet", "egg_34001", 0, 0, 0, 0, False, False, [], []),
    (34002, (2, 2, 0), "Puppy Egg", "Hatches into a puppy.", "Icon_Pet", "egg_34002", 0, 0, 0, 0, False, False, [], []),
    (34101, (2, 3, 0), "Fish Snack", "Pet food: more for water pets.", "Icon_Pet", "food_34101", 0, 0, 0, 0, False, False, [], [(20, 50, 80, "2")]),
    (34102, (2, 3, 0), "Meat Snack", "Pet food: more for fire pets.", "Icon_Pet", "food_34102", 0, 0, 0, 0, False, False, [], [(20, 50, 80, "1")]),
    # A seal carries the cloth effect it puts on a cloth (the effect table names it as the effect's seal).
    (33001, (2, 4, 0), "Effect Seal", "Seals a cloth effect.", "Icon_Item", "seal_33001", 0, 0, 0, 1, False, False, [], []),
    (33002, (2, 4, 0), "Suit Seal", "Seals a suit's cloth effect.", "Icon_Item", "seal_33002", 0, 0, 0, 2, False, False, [], []),
    (40001, (3, 1, 0), "Gold", "Money.", "Icon_Money", "money", 0, 0, 0, 0, False, False, [], []),
    (40002, (3, 2, 0), "M-Coin", "Bought coins.", "Icon_Money", "mcoin", 0, 0, 0, 0, False, False, [], []),
    (40003, (3, 3, 0), "Bound M-Coin", "Coins earned in the game.", "Icon_Money", "mbcoin", 0, 0, 0, 0, False, False, [], []),
    (40004, (3, 4, 0), "Experience", "Role experience.", "Icon_Money", "exp", 0, 0, 0, 0, False, False, [], []),
    # Pet items by slot: 0 exp food (gene 20: exp, exp for its attribute), 1 endurance food (gene 20: endurance),
    # 2 quality stone, 3 upgrade crystal, 4 upgrade charm (gene 21: success rate added, in 1/100 %).
    (34103, (2, 3, 1), "Spring Water", "Pet drink: restores endurance.", "Icon_Pet", "food_34103", 0, 0, 0, 0, False, False, [], [(20, 30, 0, "")]),
    (34201, (2, 3, 2), "Quality Stone", "Raises a pet's quality.", "Icon_Pet", "stone_34201", 0, 0, 0, 0, False, False, [], []),
    (34202, (2, 3, 3), "Star Crystal", "Upgrades a pet.", "Icon_Pet", "crystal_34202", 0, 0, 0, 0, False, False, [], []),
    (34203, (2, 3, 4), "Lucky Charm", "Makes a pet's upgrade likelier.", "Icon_Pet", "charm_34203", 0, 0, 0, 0, False, False, [], [(21, 2500, 0, "")]),
]

def item(w, iid, t, name, intro, atlas, icon, sex, matune, color, effect, new, old, hidden, genes):
    w.u32(iid); [w.u8(x) for x in t]
    w.s(name).s(intro).s(atlas).s(icon).u8(sex).i32(matune).u8(color).u16(effect).b1(new).b1(old)
    w.u8(len(hidden)); [w.u8(x) for x in hidden]
    w.u16(len(genes))
    for gid, p1, p2, ps in genes: w.u16(gid).i32(p1).i32(p2).s(ps)

W().table(ITEMS, item).save('iteminfo.bytes')

# Songs, then (song, mode, level, star), then the guide song of each mode, then the dance stages.
SONGS = [
    (100, "Warm Up", "Studio Band", "warmup", "Icon_Song", "song0100", 95, 100, False),
    (101, "City Lights", "Mira", "citylights", "Icon_Song", "song0101", 180, 120, True),
    (102, "Summer Rain", "The Tides", "summerrain", "Icon_Song", "song0102", 200, 128, False),
    (103, "Night Drive", "Kaz", "nightdrive", "Icon_Song", "song0103", 210, 140, True),
    (104, "Paper Hearts", "Lumen", "paperhearts", "Icon_Song", "song0104", 190, 110, False),
]
EX = [(m, mode, lev, min(5, lev + (m % 3))) for m in (101, 102, 103, 104) for mode in range(1, 9) for lev in (1, 2, 3)]
EX += [(100, mode, 1, 1) for mode in range(1, 9)]
GUIDE = [(mode, 100) for mode in range(1, 9)]
SCENES = [(1, "Rooftop", "Icon_Scene", "scene_1", True), (2, "Beach Stage", "Icon_Scene", "scene_2", True), (3, "Neon Hall", "Icon_Scene", "scene_3", False)]
w = W()
w.table(SONGS, lambda w, i, n, s, src, a, ic, t, bpm, new: w.u16(i).s(n).s(s).s(src).s(a).s(ic).i32(t).i32(bpm).b1(new))
w.table(EX, lambda w, m, mode, lev, star: w.u16(m).u8(mode).u8(lev).u8(star))
w.table(GUIDE, lambda w, mode, m: w.u8(mode).u16(m))
w.table(SCENES, lambda w, i, n, a, ic, fr: w.u8(i).s(n).s(a).s(ic).b1(fr))
w.save('musicinfo.bytes')

MODES = [(1, "Taiko"), (2, "Classic"), (3, "Osu"), (4, "Rhythm"), (5, "Heartbeat"), (6, "Audition"), (7, "Rainbow"), (8, "Super Osu")]
W().table(MODES, lambda w, i, n: w.u8(i).s(n).s("Icon_Mode").s("mode_%d" % i)).save('ModelInfo.bytes')

# Dance group badges and stage effects (attack, defence, constitution), then wedding ring effects.
w = W()
w.table([(1, "Star Badge", 10, 0, 0), (2, "Heart Badge", 0, 10, 0), (3, "Crown Badge", 5, 5, 5)],
        lambda w, i, n, a, d, c: w.u16(i).s(n).s("Icon_Tuanhui").s("badge_%d" % i).i32(a).i32(d).i32(c))
w.table([(1, "fx_tuanhui_sparkle", 8, 0, 2), (2, "fx_tuanhui_flame", 0, 8, 2)],
        lambda w, i, n, a, d, c: w.u16(i).s(n).s("Icon_Tuanhui").s("effect_%d" % i).i32(a).i32(d).i32(c))
w.table([(20001, "fx_ring_silver"), (20003, "fx_ring_gold")], lambda w, i, n: w.u32(i).s(n))
# Cloth effects: id, name, level, seal item (0 none), cloth slot, suit.
w.table([(1, "Starlight Body I", 1, 33001, 2, 1), (2, "Starlight Suit I", 1, 33002, 17, 1), (3, "Starlight Body II", 2, 0, 2, 1),
         (4, "Starlight Suit II", 2, 0, 17, 1), (5, "Moonbeam Hair I", 1, 0, 0, 2)],
        lambda w, i, n, lev, seal, slot, suit: w.u32(i).s(n).u16(lev).u32(seal).u16(slot).u32(suit))
# Level-ups: effect, next effect, then the cost and the cost once the suit is complete
# (money type 1 M-Coin / 2 gold / 3 bound M-Coin, amount, items).
def cost(w, money, amount, items):
    w.u8(money).u32(amount).u16(len(items)); [w.u32(i).u16(n) for i, n in items]
w.table([(1, 3, 2000, 1000, 33001), (2, 4, 3000, 1500, 33002)],
        lambda w, e, nxt, c, d, seal: (w.u32(e).u32(nxt), cost(w, 2, c, [(seal, 1)]), cost(w, 2, d, [(seal, 1)])))
w.table([(1, "Starlight", "Shines on the stage."), (2, "Moonbeam", "A soft glow for the night.")],
        lambda w, i, n, d: w.u32(i).s(n).s(d).s("Icon_ClothEffect").s("suit_%d" % i))
w.table([(1, "Starlight Glow", [1, 2]), (2, "Starlight Shine", [3, 4])], lambda w, i, n, m: (w.u32(i).s(n).u16(len(m)), [w.u32(x) for x in m]))
# Preview clothes of a colour (ClothEffectSevenColorType): boy's, then girl's hair, face, body, leg, shoes, skin, suit.
w.table([(c,) for c in (1, 2)], lambda w, c: (w.u8(c), [w.u32(x) for x in (10101, 0, 10201, 10401, 11401, 0, 11701, 10102, 0, 10202, 10402, 11401, 0, 11701)]))
# Horn styles of the world channel (0, the classic big speaker, has none): style, item, effect.
w.table([(1, 32003, "horn_star"), (2, 32002, "horn_heart")], lambda w, t, i, e: w.u8(t).u32(i).s(e))
# Wedding scene effects by the blessing value the guests reached.
w.table([(0, "fx_wedding_petals"), (100, "fx_wedding_hearts"), (500, "fx_wedding_fireworks")], lambda w, b, e: w.u32(b).s(e))
w.save('EffectInfo.bytes')

# Amusement park poses, in the order the action button walks them.
W().table([(1,), (2,), (3,)], lambda w, p: w.u16(p)).save('Amusement.bytes')

# The experience each level needs to rise (30 is the last): 100 at level 1, 20 more each level up. A dance gives
# 100 and more (Areas/Rooms.cs), so a few dances reach level 5 (520 in all) and about forty level 20 (5320).
W().table([(lev, 100 + 20 * (lev - 1)) for lev in range(1, 31)], lambda w, l, e: w.u16(l).u32(e)).save('LevExp.bytes')
W().table([(1, "smile"), (2, "laugh"), (3, "cry"), (4, "love")], lambda w, i, n: w.i16(i).s("Chat_Motion").s("motion_" + n)).save('chatmotion.bytes')
W().table([(1, 100), (2, 500), (3, 1500), (4, 4000), (5, 10000)], lambda w, l, v: w.u16(l).u32(v)).save('CoupleIntumacy.bytes')

w = W()
w.table([(1, "Garden Wedding", "wedding_garden"), (2, "Chapel Wedding", "wedding_chapel")], lambda w, i, n, ic: w.u8(i).s(n).s(ic))
w.table([(True, "couple_boy_hug"), (True, "couple_boy_kneel"), (False, "couple_girl_hug"), (False, "couple_girl_smile")], lambda w, boy, n: w.b1(boy).s(n))
w.save('WeddingInfo.bytes')

# Studio themes are StudioType values: 1 single, 2 multiple, 3 lover, 4 star. Costs are Studio Cards (31020).
w = W()
w.table([(1, 5, 1, 1, 1), (2, 10, 4, 2, 1), (3, 10, 2, 2, 1), (4, 20, 4, 3, 2)], lambda w, t, lev, n, c, r: w.u8(t).i32(lev).i32(n).u16(c).u16(r))
w.table([(t * 10 + k, t, "studio_bg_%d_%d" % (t, k)) for t in (1, 2, 3, 4) for k in (1, 2)], lambda w, i, t, tex: w.u16(i).u8(t).s(tex))
w.table([(1, 2, "pose_line", "line_a", "line_b", "line_c", "line_d", 1), (2, 2, "pose_circle", "circle_a", "circle_b", "circle_c", "circle_d", 1),
         (3, 3, "pose_hug", "hug_boy", "hug_girl", "", "", 1), (4, 4, "pose_star", "star_a", "star_b", "star_c", "star_d", 2)],
        lambda w, i, t, ic, a, b, c, d, n: w.u32(i).u8(t).s(ic).s(a).s(b).s(c).s(d).u16(n))
w.u16(3).s("single_wave").s("single_pose").s("single_jump")
w.save('PhotoStudioInfo.bytes')

# Lantern story NPCs: id, name, sex, then seventeen cloth item ids (skin to trans).
W().table([(1, "Lily", 2, [0, 10102, 0, 10202, 0, 10402, 0, 0, 0, 0, 0, 0, 0, 0, 0, 11401, 0]),
           (2, "Max", 1, [0, 10101, 0, 10201, 0, 10401, 0, 0, 0, 0, 0, 0, 0, 0, 0, 11401, 0])],
          lambda w, i, n, sex, cl: (w.u8(i).s(n).u8(sex), [w.u32(c) for c in cl])).save('MagicLamp.bytes')

# Transformed roles' stand clips: transform id, the woman's clip, the man's clip.
W().table([(1, "trans_cat_girl", "trans_cat_boy"), (2, "trans_bear_girl", "trans_bear_boy")], lambda w, i, wo, m: w.i32(i).s(wo).s(m)).save('TransformAni.bytes')

w = W()
for names in (["Lee", "Park", "Kim"], ["Jun", "Tae", "Min"], ["Ara", "Yuna", "Sora"], ["*", "~"]):
    w.table(list(enumerate(names, 1)), lambda w, i, n: w.u32(i).s(n))
w.save('RandomRoleName.bytes')

# Pets: incubator levels (level, money type, price), eggs (egg id = the egg item's id).
w = W()
w.table([(1, 1, 0), (2, 1, 5000), (3, 2, 50)], lambda w, l, t, v: w.u16(l).u8(t).u32(v))
w.table([(34001, "egg_kitty", 600, 1, 1, 1000, 2, 10), (34002, "egg_puppy", 1200, 2, 1, 2000, 2, 20)], lambda w, i, m, t, lev, mt, mc, st, sc: w.u32(i).s(m).u32(t).u16(lev).u8(mt).u32(mc).u8(st).u32(sc))
w.save('PetEgg.bytes')

w = W()
PETS = [1, 2]
w.table([(p, "pet%d_bone" % p, "pet%d" % p, "pet%d_mat" % p, "pet%d_tex" % p) for p in PETS], lambda w, i, b, m, mat, tex: w.u16(i).s(b).s(m).s(mat).s(tex))
w.table([(1, "Fire"), (2, "Water"), (3, "Wind")], lambda w, i, n: w.u8(i).s(n))
w.table([(1, "Common"), (2, "Fine"), (3, "Rare"), (4, "Legend")], lambda w, i, n: w.u8(i).s(n))
w.table([(1, "Stage I", "fx_up1"), (2, "Stage II", "fx_up2"), (3, "Stage III", "fx_up3")], lambda w, i, n, e: w.u8(i).s(n).s(e))
w.table([(p,) for p in PETS], lambda w, p: (w.u16(p), [w.s("pet%d_%s" % (p, a)) for a in ("idle1", "idle2", "idle3", "special", "cboy_idle", "cgirl_idle", "cboy", "cgirl", "stand", "walk", "happy", "normal", "upset")]))
# Body parts: pet, part, model, then whether each of quality stones 1 to 4 shows it.
w.table([(p, 1, "pet%d_body" % p, [True] * 4) for p in PETS] + [(p, 2, "pet%d_crown" % p, [False, False, True, True]) for p in PETS],
        lambda w, p, part, m, stones: (w.u16(p).u8(part).s(m), [w.b1(x) for x in stones]))
w.table([(1, "Steady", 30, 3, 2, 2, "Grows slowly and surely."), (2, "Gifted", 50, 4, 3, 4, "Can learn the most skills.")],
        lambda w, i, n, lev, q, u, sk, tip: w.u8(i).s(n).u16(lev).u8(q).u8(u).u8(sk).s(tip))
w.table([(p, q) for p in PETS for q in (1, 2, 3, 4)], lambda w, p, q: w.u16(p).u8(q).s("Icon_Pet").s("pet%d_q%d" % (p, q)))
w.save('PetDisplay.bytes')

# Quests, sent by the server at login (QuestMan layout): header (quest id base, group id base,
# groups), then the quests: base info, conditions, completions, rewards, destroys, and the guide
# steps of a guide quest (QuestType.Guide = 2).
def quest(w, qid, name, group, qtype, level, desc, conds, comps, rewards, guide=None):
    w.u16(qid).s(name).u16(group).i32(1).i16(1).u8(0).u32(0).u32(0).u32(0).u8(qtype).u8(level).u16(1).s(desc)
    for part in (conds, comps, rewards):
        w.u16(len(part))
        for t, fn in part: w.u16(t); fn(w)
    w.u16(0)
    if guide: w.u16(guide[0]).u16(guide[1]).i32(guide[2]).b1(True).s(guide[3]).s("npc_guide").s(guide[4]).s("npc_guide").s(guide[5])

def items(male, female):
    def fn(w):
        w.u16(len(male)); [w.u32(i).u16(n).i32(t) for i, n, t in male]
        w.u16(len(female)); [w.u32(i).u16(n).i32(t) for i, n, t in female]
    return fn

# The quest window's tabs show a group name's first two characters (QuestData.SwitchKindName), as the game's own
# group names are written: main line, daily.
w = W().u16(3).u16(2)
w.table([(1, "主线任务"), (2, "日常任务")], lambda w, i, n: w.u16(i).s(n))
QUESTS = [
    (1, "First Steps", 1, 1, 1, "Reach level 2 by dancing.", [(1, lambda w: w.u16(1))], [(1, lambda w: w.u16(2))],
     [(1, lambda w: w.u32(100)), (2, lambda w: w.u32(500)), (7, items([(10401, 1, 604800)], [(10402, 1, 604800)]))], None),
    (2, "Dress Up", 1, 1, 2, "Get a pair of sneakers.", [(8, lambda w: w.u16(1))], [(13, lambda w: (w.u16(1), w.u32(11401).u16(1).i32(0)))],
     [(1, lambda w: w.u32(200)), (7, items([(31020, 1, 0)], [(31020, 1, 0)]))], None),
    (3, "Meet the Guide", 2, 2, 1, "Take a photo once.", [], [(15, lambda w: w.u8(16).u16(1).i32(0))],
     [(2, lambda w: w.u32(300)), (10, lambda w: w.i32(150))], (1, 11, 0, "Tap Dance to pick a song.", "Welcome! Let us dance.", "Well done!")),
    (4, "Warm Up", 1, 1, 1, "Reach level 5 by dancing.", [], [(1, lambda w: w.u16(5))], [(2, lambda w: w.u32(100))], None),
]
w.u16(len(QUESTS))
for q in QUESTS: quest(w, *q)
w.save('questnew.bytes')

# A new role's seven-day quests, sent by the server at login: id, day, text, then reward groups
# (type 0 normal / 1 VIP, items (id, count, seconds), money, bind M-Coin).
def fresher(w, qid, day, des, rewards):
    w.u16(qid).u8(day).s(des).u16(len(rewards))
    for rtype, items, money, bind in rewards:
        w.u8(rtype).u16(len(items)); [w.u32(i).u16(n).i32(t) for i, n, t in items]
        w.i32(money).i32(bind)
FRESHER = [(d, d, "Day %d: finish %d songs." % (d, d), [(0, [(31020, 1, 0)] if d % 2 else [], 500 * d, 0), (1, [], 0, 10 * d)]) for d in range(1, 8)]
W().table(FRESHER, fresher).save('fresherquest.bytes')
