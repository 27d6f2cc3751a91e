# Test data, written by Ruby's own Marshal: ruby make_game.rb OUTDIR
# OUTDIR/v1 and OUTDIR/v2: a tiny VX Ace game in two versions (plain files);
# OUTDIR/packed and packed2: v1 and v2 with Data and Graphics packed into Game.rgss3a; OUTDIR/rtp: an RTP folder
# holding a graphic the games lack; OUTDIR/xp: a tiny RPG Maker XP game; OUTDIR/marshal: see below.
require 'zlib'
require 'fileutils'
out = ARGV[0] or abort 'usage: make_game.rb OUTDIR'

class Table
  def initialize(x, y = 1, z = 1) @dim = (z > 1 ? 3 : y > 1 ? 2 : 1); @x, @y, @z = x, y, z; @data = Array.new(x * y * z, 0) end
  def []=(x, y, z, v) @data[x + y * @x + z * @x * @y] = v end
  def _dump(_) [@dim, @x, @y, @z, @x * @y * @z].pack('l5') + @data.pack('s*') end
end
class Color; def initialize(*v) @v = v end; def _dump(_) @v.pack('d4') end; end
class Tone;  def initialize(*v) @v = v end; def _dump(_) @v.pack('d4') end; end
module RPG
  def self.obj(klass, h) o = klass.allocate; h.each { |k, v| o.instance_variable_set("@#{k}", v) }; o end
  %w[Map MapInfo Event Tileset System Actor CommonEvent Troop EventCommand MoveRoute MoveCommand BGM BGS].each { |n| const_set(n, ::Class.new) }
  class Event; class Page; class Condition; end; class Graphic; end; end; end
  class Troop; class Page; end; end
  class System; class Terms; end; end
end

def cmd(code, indent, params) RPG.obj(RPG::EventCommand, indent: indent, code: code, parameters: params) end
def mv(code, params = []) RPG.obj(RPG::MoveCommand, code: code, parameters: params) end
def bgm(name) RPG.obj(RPG::BGM, name: name, volume: 100, pitch: 100) end

def page_list(map_target)
  choices = ['Yes', 'No']
  moves = [mv(1), mv(4), mv(0)]
  route = RPG.obj(RPG::MoveRoute, repeat: false, skippable: false, wait: true, list: moves)
  face = ['Actor1', 0, 0, 2]
  [cmd(101, 0, face), cmd(401, 0, ['Hello "there"']), cmd(101, 0, face), cmd(401, 0, ["Second\\n line"]),
   cmd(102, 0, [choices, 2]), cmd(402, 0, [0, choices[0]]), cmd(121, 1, [1, 1, 0]), cmd(0, 1, []),
   cmd(402, 0, [1, choices[1]]), cmd(0, 1, []), cmd(404, 0, []),
   cmd(205, 0, [-1, route]), cmd(505, 0, [moves[0]]), cmd(505, 0, [moves[1]]),
   cmd(122, 0, [197, 197, 0, 0, 5]),
   cmd(111, 0, [0, 1, 0]), cmd(241, 1, [bgm('Theme1')]), cmd(0, 1, []), cmd(412, 0, []),
   cmd(223, 0, [Tone.new(-68.0, -68.0, 0.0, 68.0), 60, true]),
   cmd(224, 0, [Color.new(255.0, 255.0, 255.0, 170.0), 8, true]),
   cmd(201, 0, [0, map_target, 2, 1, 2, 0]),
   cmd(111, 0, [12, '$game_switches[1]']), cmd(355, 1, ['p 1']), cmd(655, 1, ['p 2']), cmd(0, 1, []),
   cmd(411, 0, []), cmd(221, 1, []), cmd(0, 1, []), cmd(412, 0, []),
   cmd(112, 0, []), cmd(113, 1, []), cmd(0, 1, []), cmd(413, 0, []),
   cmd(301, 0, [0, 1, true, false]), cmd(601, 0, []), cmd(0, 1, []), cmd(602, 0, []), cmd(0, 1, []),
   cmd(603, 0, []), cmd(0, 1, []), cmd(604, 0, []),
   cmd(140, 0, [0, bgm('Ship')]), cmd(236, 0, [:rain, 5, 30, false]), cmd(0, 0, [])]
end

def page(list, gname)
  cond = RPG.obj(RPG::Event::Page::Condition, switch1_valid: false, switch2_valid: false, variable_valid: false,
    self_switch_valid: false, item_valid: false, actor_valid: false, switch1_id: 1, switch2_id: 1, variable_id: 1,
    variable_value: 0, self_switch_ch: 'A', item_id: 1, actor_id: 1)
  graphic = RPG.obj(RPG::Event::Page::Graphic, tile_id: 0, character_name: gname, character_index: 1, direction: 2, pattern: 0)
  RPG.obj(RPG::Event::Page, condition: cond, graphic: graphic, move_type: 0, move_speed: 3, move_frequency: 3,
    move_route: RPG.obj(RPG::MoveRoute, repeat: true, skippable: false, wait: false, list: [mv(0)]), walk_anime: true,
    step_anime: false, direction_fix: false, through: false, priority_type: 0, trigger: 0, list: list)
end

def map(w, h, events, name)
  data = Table.new(w, h, 4)
  w.times { |x| h.times { |y| data[x, y, 0] = 2816 + 47; data[x, y, 2] = (x == 0 ? 1 : 0) } } # A2 autotile; a B tile at x 0
  RPG.obj(RPG::Map, display_name: name, tileset_id: 1, width: w, height: h, scroll_type: 0, bgm: bgm(''),
    bgs: RPG.obj(RPG::BGS, name: '', volume: 80, pitch: 100), encounter_list: [], encounter_step: 30,
    parallax_name: '', note: '', data: data, events: events)
end

def ev(id, x, y, pages) RPG.obj(RPG::Event, id: id, name: "EV#{id}", x: x, y: y, pages: pages) end

def png(path, w, h, rgb)
  chunk = ->(t, d) { [d.bytesize].pack('N') + t + d + [Zlib.crc32(t + d)].pack('N') }
  rows = ("\0" + rgb.pack('C3') * w) * h
  FileUtils.mkdir_p(File.dirname(path))
  File.binwrite(path, "\x89PNG\r\n\x1a\n".b + chunk.('IHDR', [w, h, 8, 2, 0, 0, 0].pack('N2C5')) +
    chunk.('IDAT', Zlib::Deflate.deflate(rows)) + chunk.('IEND', ''))
end

def game(dir, variant)
  FileUtils.mkdir_p(File.join(dir, 'Data'))
  save = ->(name, obj) { File.binwrite(File.join(dir, 'Data', name), Marshal.dump(obj)) }
  save.('Map001.rvdata2', map(4, 3, { 1 => ev(1, 1, 1, [page(page_list(2), 'Actor1')]),
    2 => ev(2, 3, 2, [page([cmd(201, 0, [0, 1, 0, 0, 2, 0]), cmd(0, 0, [])], '')]) }, 'Town'))
  save.('Map002.rvdata2', map(2, 2, { 1 => ev(1, 0, 0, [page([cmd(201, 0, [0, 1, 3, 2, 2, 0]), cmd(0, 0, [])], 'Actor1')]) }, 'Cave'))
  info = ->(name, order) { RPG.obj(RPG::MapInfo, name: name, parent_id: 0, order: order, expanded: false, scroll_x: 0, scroll_y: 0) }
  save.('MapInfos.rvdata2', { 1 => info.(variant == 2 ? 'Town v2' : 'Town', 1), 2 => info.('Cave', 2) })
  save.('Tilesets.rvdata2', [nil, RPG.obj(RPG::Tileset, id: 1, mode: 1, name: 'Field',
    tileset_names: ['A1', 'A2', '', '', '', 'B', '', '', ''], flags: Table.new(8192), note: '')])
  actor = ->(id, name) { RPG.obj(RPG::Actor, id: id, name: name, nickname: 'Hero', class_id: 1, initial_level: 1,
    max_level: 99, character_name: 'Actor1', character_index: 0, face_name: 'Actor1', face_index: 0, note: '') }
  save.('Actors.rvdata2', [nil, actor.(1, variant == 2 ? 'Eric v2' : 'Eric'), actor.(2, 'Natalie')])
  save.('CommonEvents.rvdata2', [nil, RPG.obj(RPG::CommonEvent, id: 1, name: 'Greet', trigger: 0, switch_id: 1, list: page_list(1))])
  save.('Troops.rvdata2', [nil, RPG.obj(RPG::Troop, id: 1, name: 'Slime*2', members: [],
    pages: [RPG.obj(RPG::Troop::Page, condition: nil, span: 0, list: page_list(1))])])
  save.('Scripts.rvdata2', [[11, 'Vocab', Zlib::Deflate.deflate("module Vocab\n  Level = \"Level\"\nend\n")],
    [22, 'Main', Zlib::Deflate.deflate("rgss_main { SceneManager.run }\n")]])
  terms = RPG.obj(RPG::System::Terms, basic: ['Level', 'Lv'], params: ['Max HP', 'Max MP'], etypes: ['Weapon'], commands: ['Fight'])
  save.('System.rvdata2', RPG.obj(RPG::System, game_title: 'Tiny Quest', version_id: 1234, magic_number: 1234567890,
    party_members: [1, 2], numbers: [-124, -300, -70000, 123, 70000, 2**40, -2**40, terms, terms], switches: [nil, 'Door open', ''], variables: [nil, 'Steps'], start_map_id: 1, terms: terms))
  File.write(File.join(dir, 'Game.ini'), "[Game]\nRTP=RPGVXAce\nTitle=Tiny Quest\n")
  png(File.join(dir, 'Graphics', 'Tilesets', 'A1.png'), 512, 384, [48, 96, 192])
  png(File.join(dir, 'Graphics', 'Tilesets', 'A2.png'), 512, 384, [64, 160, 64])
  png(File.join(dir, 'Graphics', 'Tilesets', 'B.png'), 512, 512, [160, 96, 48])
end

# RGSS3A: header key, then XOR-ed entries (offset, size, key, name length, name), then data XOR-ed by a rolling key
def pack(dir)
  files = Dir.glob('{Data,Graphics}/**/*', base: dir).sort.select { |f| File.file?(File.join(dir, f)) }
  key = 0x1234abcd; k = (key * 9 + 3) & 0xffffffff
  x32 = ->(v) { [v ^ k].pack('V') }
  offset = 12 + files.sum { |f| 16 + f.bytesize } + 16
  head = "RGSSAD\0\x03".b + [key].pack('V'); body = ''.b
  files.each_with_index do |f, i|
    data = File.binread(File.join(dir, f)).bytes; fkey = (0x5000 + 977 * i) & 0xffffffff
    name = f.tr('/', '\\').b
    head << x32.(offset) << x32.(data.size) << x32.(fkey) << x32.(name.bytesize)
    head << name.bytes.each_with_index.map { |c, j| c ^ ((k >> (8 * (j % 4))) & 0xff) }.pack('C*')
    data.each_slice(4) { |s| body << s.each_with_index.map { |c, j| c ^ ((fkey >> (8 * j)) & 0xff) }.pack('C*'); fkey = (fkey * 7 + 3) & 0xffffffff }
    offset += data.size
  end
  File.binwrite(File.join(dir, 'Game.rgss3a'), head + x32.(0) * 4 + body)
  FileUtils.rm_rf(%w[Data Graphics].map { |s| File.join(dir, s) })
end

game(File.join(out, 'v1'), 1)
game(File.join(out, 'v2'), 2)
[['packed', 1], ['packed2', 2]].each do |name, variant|
  game(File.join(out, name), variant)
  FileUtils.mkdir_p(File.join(out, name, 'Audio', 'SE'))
  File.write(File.join(out, name, 'Audio', 'SE', 'Bell.txt'), "ding\n")
  pack(File.join(out, name))
end
png(File.join(out, 'rtp', 'Graphics', 'Characters', 'Actor1.png'), 384, 256, [224, 192, 0])

# OUTDIR/marshal: an object with marshal_dump (Marshal type U) whose dump holds a string that is linked again after it
class Dumped; def initialize(v) @v = v end; def marshal_dump() [@v] end; end
shared = 'shared'; FileUtils.mkdir_p(File.join(out, 'marshal'))
File.binwrite(File.join(out, 'marshal', 'Dumped.rvdata2'), Marshal.dump([Dumped.new(shared), shared]))

xp = File.join(out, 'xp', 'Data'); FileUtils.mkdir_p(xp)
xsave = ->(name, obj) { File.binwrite(File.join(xp, name), Marshal.dump(obj)) }
[3, 7].each { |id| xsave.(format('Map%03d.rxdata', id), RPG.obj(RPG::Map, tileset_id: 1, width: 3, height: 2, data: Table.new(3, 2, 3), events: {})) }
xsave.('Tilesets.rxdata', [nil, RPG.obj(RPG::Tileset, id: 1, name: 'Grass', tileset_name: '001-Grassland01')])
