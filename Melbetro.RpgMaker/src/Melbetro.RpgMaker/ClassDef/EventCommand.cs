/*
 * Typed views of event commands, one interface per command number. Every interface carries the
 * same class string, RPG::EventCommand, so only the EventCommandClass number tells them apart.
 * When ClassIDs starts up, it keys its tables on that number and on the digits after EventCommand_
 * in the interface name, so the two must agree and each must be unique. Properties reach into the
 * command's parameters through BindToRubyObject paths of the form parameters/N, where N is a
 * zero-based slot, and slots not named in an interface are not exposed by it. Interfaces with no
 * members offer only indent and code from EventCommandBase.
 */
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    /// <summary>
    /// Code 108 binds a single text slot, parameters/0, read as ScriptString.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(108, "comment")]
    public interface EventCommand_108 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
    }

    /// <summary>
    /// Code 125 binds three long slots, 0 through 2.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(125, "change value")]
    public interface EventCommand_125 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
    }

    /// <summary>
    /// Code 216 binds one long slot.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(216, "single file walking")]
    public interface EventCommand_216 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    /// <summary>
    /// Code 285 binds five long slots, 0 through 4, all numeric.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(285, "acquire position information")]
    public interface EventCommand_285 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        [BindToRubyObject("parameters/4")]
        long param4 { get; }
    }

    /// <summary>
    /// Code 283 binds two text slots, both ScriptString.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(283, "change battleback")]
    public interface EventCommand_283 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
        [BindToRubyObject("parameters/1")]
        ScriptString param1 { get; }
    }

    /// <summary>
    /// Code 284 mixes slot types: text at 0, bool at 1 and 2, long at 3 and 4. Changing a slot's
    /// type here changes how that slot is read.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(284, "change parallax")]
    public interface EventCommand_284 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
        [BindToRubyObject("parameters/1")]
        bool param1 { get; }
        [BindToRubyObject("parameters/2")]
        bool param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        [BindToRubyObject("parameters/4")]
        long param4 { get; }
    }

    /// <summary>
    /// Code 261 binds one text slot.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(261, "play movie")]
    public interface EventCommand_261 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
    }

    /// <summary>
    /// Code 282 binds one long slot.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(282, "change tileset")]
    public interface EventCommand_282 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    /// <summary>
    /// Code 281 binds one long slot.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(281, "change map name display")]
    public interface EventCommand_281 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    /// <summary>
    /// Code 242 binds one long slot.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(242, "fade BGM")]
    public interface EventCommand_242 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    /// <summary>
    /// Code 241 reads slot 0 as a whole BGM object rather than a scalar.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(241, "play BGM")]
    public interface EventCommand_241 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        BGM param0 { get; }
    }

    /// <summary>
    /// Code 246 is the one interface here whose slot property has a descriptive name, so callers
    /// read FadeDuration rather than param0.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(246, "fade-out BGS")]
    public interface EventCommand_246 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long FadeDuration { get; }
    }

    /// <summary>
    /// Code 245 reads slot 0 as a BGS object.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(245, "play BGS")]
    public interface EventCommand_245 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        BGS param0 { get; }
    }

    /// <summary>
    /// Code 249 reads slot 0 as an ME object.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(249, "play ME")]
    public interface EventCommand_249 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        ME param0 { get; }
    }

    /// <summary>
    /// Code 250 reads slot 0 as an SE object.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(250, "play sound")]
    public interface EventCommand_250 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        SE param0 { get; }
    }

    /// <summary>
    /// Code 212 binds two long slots and a bool at slot 2.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(212, "play animation")]
    public interface EventCommand_212 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        bool param2 { get; }
    }

    /// <summary>
    /// Code 224 reads slot 0 as a Color object, followed by a long and a bool.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(224, "flash screen")]
    public interface EventCommand_224 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        Color param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        bool param2 { get; }
    }

    /// <summary>
    /// Code 225 binds three long slots and a bool at slot 3.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(225, "shake screen")]
    public interface EventCommand_225 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        bool param3 { get; }
    }

    /// <summary>
    /// Code 236 leaves slot 0 as untyped Data, so its concrete type shows only at run time, for
    /// example through ClassName. Two longs and a bool follow it.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(236, "set weather effects")]
    public interface EventCommand_236 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        Data param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        bool param3 { get; }
    }

    /// <summary>
    /// Code 223 has the same shape as 224 but reads slot 0 as a Tone instead of a Color.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(223, "change screen tone")]
    public interface EventCommand_223 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        Tone param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        bool param2 { get; }
    }

    /// <summary>
    /// Code 211 binds one long slot.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(211, "set player transparency")]
    public interface EventCommand_211 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    /// <summary>
    /// Code 205 binds a long at slot 0 and a MoveRoute object at slot 1.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(205, "set movement route")]
    public interface EventCommand_205 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        MoveRoute param1 { get; }
    }

    /// <summary>
    /// Code 321 binds two long slots.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(321, "change actor interface")]
    public interface EventCommand_321 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
    }

    /// <summary>
    /// Code 322 alternates types: long, text, long, text, long across slots 0 to 4.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(322, "change actor graphic")]
    public interface EventCommand_322 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        ScriptString param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }

        [BindToRubyObject("parameters/3")]
        ScriptString param3 { get; }
        [BindToRubyObject("parameters/4")]
        long param4 { get; }
    }

    /// <summary>
    /// Code 320 binds a long at slot 0 and text at slot 1.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(320, "change actor name")]
    public interface EventCommand_320 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        ScriptString param1 { get; }
    }

    /// <summary>
    /// Code 318 binds four long slots.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(318, "add/remove skill")]
    public interface EventCommand_318 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
    }

    /// <summary>
    /// Code 317 binds six long slots, 0 through 5.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(317, "change parameter")]
    public interface EventCommand_317 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        [BindToRubyObject("parameters/4")]
        long param4 { get; }
        [BindToRubyObject("parameters/5")]
        long param5 { get; }
    }

    /// <summary>
    /// Code 316 binds five longs and a bool at slot 5, the same shape as 315 and 311.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(316, "change level")]
    public interface EventCommand_316 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        [BindToRubyObject("parameters/4")]
        long param4 { get; }
        [BindToRubyObject("parameters/5")]
        bool param5 { get; }
    }

    /// <summary>
    /// Code 315 has the same layout as 316: five longs, then a bool at slot 5.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(315, "change XP")]
    public interface EventCommand_315 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        [BindToRubyObject("parameters/4")]
        long param4 { get; }
        [BindToRubyObject("parameters/5")]
        bool param5 { get; }
    }

    /// <summary>
    /// Code 314 binds two long slots.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(314, "full recovery")]
    public interface EventCommand_314 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
    }

    /// <summary>
    /// Code 313 binds four long slots, the same shape as 318.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(313, "change party state")]
    public interface EventCommand_313 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
    }

    /// <summary>
    /// Code 312 binds five longs and, unlike 311, has no bool at slot 5.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(312, "change mana")]
    public interface EventCommand_312 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        [BindToRubyObject("parameters/4")]
        long param4 { get; }
    }

    /// <summary>
    /// Code 311 binds five longs plus a bool at slot 5.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(311, "change health")]
    public interface EventCommand_311 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        [BindToRubyObject("parameters/4")]
        long param4 { get; }
        [BindToRubyObject("parameters/5")]
        bool param5 { get; }
    }

    /// <summary>
    /// Code 303 binds two long slots.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(303, "name input")]
    public interface EventCommand_303 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
    }

    /// <summary>
    /// Code 0 has no parameter properties, and ClassIDs registers it under the name "0" and the
    /// number 0.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(0, "end of list or branch")]
    public interface EventCommand_0 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 112 exposes no parameters, only indent and code.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(112, "loop")]
    public interface EventCommand_112 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 113 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(113, "break loop")]
    public interface EventCommand_113 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 115 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(115, "exit event processing")]
    public interface EventCommand_115 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 140 binds a long at slot 0 and a whole BGM object at slot 1.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(140, "change vehicle BGM")]
    public interface EventCommand_140 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        BGM param1 { get; }
    }

    /// <summary>
    /// Code 206 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(206, "get on/off vehicle")]
    public interface EventCommand_206 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 214 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(214, "erase event")]
    public interface EventCommand_214 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 217 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(217, "gather followers")]
    public interface EventCommand_217 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 221 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(221, "fade out screen")]
    public interface EventCommand_221 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 222 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(222, "fade in screen")]
    public interface EventCommand_222 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 243 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(243, "save BGM")]
    public interface EventCommand_243 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 244 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(244, "resume BGM")]
    public interface EventCommand_244 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 251 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(251, "stop SE")]
    public interface EventCommand_251 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 340 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(340, "abort battle")]
    public interface EventCommand_340 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 351 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(351, "open menu screen")]
    public interface EventCommand_351 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 352 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(352, "open save screen")]
    public interface EventCommand_352 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 353 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(353, "game over")]
    public interface EventCommand_353 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 354 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(354, "return to title screen")]
    public interface EventCommand_354 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 403 exposes no parameters; like the other 4xx and 6xx markers here, it carries only
    /// indent and code.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(403, "when cancel")]
    public interface EventCommand_403 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 404 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(404, "end of choices")]
    public interface EventCommand_404 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 411 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(411, "else")]
    public interface EventCommand_411 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 412 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(412, "end of conditional branch")]
    public interface EventCommand_412 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 413 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(413, "repeat above")]
    public interface EventCommand_413 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 601 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(601, "if win")]
    public interface EventCommand_601 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 602 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(602, "if escape")]
    public interface EventCommand_602 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 603 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(603, "if lose")]
    public interface EventCommand_603 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 604 exposes no parameters.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(604, "end of battle branches")]
    public interface EventCommand_604 : EventCommandBase
    {
    }

    /// <summary>
    /// Code 655 has the same shape as 108: one text slot at parameters/0.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(655, "run script - extra")]
    public interface EventCommand_655 : EventCommandBase
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
    }
}
