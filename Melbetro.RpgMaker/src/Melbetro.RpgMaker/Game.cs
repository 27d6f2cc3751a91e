/*
 * Declares C# interfaces that give typed, read-only views over Ruby objects: maps, map info, event
 * pages and their conditions, move routes, items, and many shapes of event command. Each interface
 * names a Ruby class through RubyClassBind. Event-command interfaces also carry a numeric code
 * through EventCommandClass, and their properties use BindToRubyObject paths such as
 * "parameters/0" to pick positions in the command's parameters array. Interfaces that extend
 * RubyRawObjectReference also expose the underlying DataObjectBase next to their typed members.
 * IGameFileSource and its hashed variant describe where game files are read from.
 */
using System.Collections.Generic;

using Melbetro.Reflection;
using System.Reflection.Emit;
using RpgMakerPatcher;
using System.IO;


namespace Melbetro.RpgMaker
{
    /// <summary>
    /// The nine anchors form a 3x3 grid in row-major order, so with default numbering TopLeft is 0
    /// and BottomRight is 8, and a value equals row*3+column. For example, Center is 1*3+1=4 and
    /// Bottom is 2*3+1=7. Reordering members changes these numbers for any code that stores them or
    /// computes them.
    /// </summary>
    public enum ReferenceEdge
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    /// <summary>
    /// Any interface that extends this one gains RawObject alongside its typed properties. Code can
    /// then reach the underlying DataObjectBase for members that have no typed property of their
    /// own.
    /// </summary>
    public interface RubyRawObjectReference
    {
        /// <summary>
        /// This path begins with "~", unlike the member names and parameters indices used as paths
        /// elsewhere in this file.
        /// </summary>
        [BindToRubyObject("~raw_object")]
        DataObjectBase RawObject { get; }
    }

    /// <summary>
    /// Most members here carry no BindToRubyObject path, and their snake_case names stand as they
    /// are. TileData shows the other form, where the C# name differs and the attribute supplies the
    /// Ruby member. Renaming an unattributed property is therefore not a cosmetic change.
    /// </summary>
    [RubyClassBind("RPG::Map")]
    public interface Map : RubyRawObjectReference
    {
        ScriptString parallax_name { get; }
        long height { get; }
        /// <summary>
        /// Events are held in an integer-keyed hash rather than a list. Lookups go by event id, and
        /// the ids need not be contiguous.
        /// </summary>
        RubyIntHashBinder<Event> events { get; }
        long parallax_sx { get; }
        Data bgm { get; }
        Data tileset_id { get; }
        long encounter_step { get; }
        long width { get; }
        Data data { get; }
        Data bgs { get; }
        bool parallax_loop_y { get; }
        bool autoplay_bgm { get; }
        Data encounter_list { get; }
        bool autoplay_bgs { get; }
        Data parallax_show { get; }
        long scroll_type { get; }
        bool parallax_loop_x { get; }
        bool disable_dashing { get; }
        long parallax_sy { get; }
        ScriptString display_name { get; }
        Data specify_battleback { get; }
        Data note { get; }
        ScriptString battleback1_name { get; }
        ScriptString battleback2_name { get; }

        /// <summary>
        /// Both this property and data read the Ruby member "data". The plain property types it as
        /// Data, while this one types the same member as DataObjectCustomMarshal, so two views of
        /// one value exist.
        /// </summary>
        [BindToRubyObject("data")]
        DataObjectCustomMarshal TileData { get; }
    }

    /// <summary>
    /// Unlike Map, this interface does not extend RubyRawObjectReference, so it offers no
    /// RawObject. Only the listed fields are reachable through it.
    /// </summary>
    [RubyClassBind("RPG::MapInfo")]
    public interface MapInfo
    {
        long scroll_x { get; }
        ScriptString name { get; }
        bool expanded { get; }
        long order { get; }
        long scroll_y { get; }
        long parent_id { get; }
    }

    /// <summary>
    /// Lets callers read files and list directories without tying them to one storage. Whichever
    /// implementation is passed in decides where the bytes come from.
    /// </summary>
    public interface IGameFileSource
    {
        /// <summary>
        /// throwOnFailure chooses whether a failed read throws. With false, the caller gets the
        /// implementation's non-throwing result and must check it before using the bytes.
        /// </summary>
        byte[] ReadAllBytes(string filename, bool throwOnFailure);
        /// <summary>
        /// SearchOption comes from System.IO. TopDirectoryOnly limits the listing to subDirectory
        /// itself, while AllDirectories also walks nested folders.
        /// </summary>
        List<string> EnumerateFiles(string subDirectory, SearchOption searchOptions);
    }

    /// <summary>
    /// Adds a per-file hash on top of reading and listing. The format and algorithm of the returned
    /// string are set by the implementation, so hashes are only comparable when they come from the
    /// same implementation.
    /// </summary>
    public interface IGameFileSource_Hashed : IGameFileSource
    {
        string GetHashOfFile(string filename);
    }

    /// <summary>
    /// Exposes the raw condition fields of a page as separate flags and values. Nothing here
    /// evaluates them, so any check against switch, variable, item or actor state is done by
    /// whichever code reads this view.
    /// </summary>
    [RubyClassBind("RPG::Event::Page::Condition")]
    public interface EventPageCondition
    {
        bool switch1_valid { get; }
        bool switch2_valid { get; }
        bool variable_valid { get; }
        bool self_switch_valid { get; }
        bool item_valid { get; }
        bool actor_valid { get; }
        long switch1_id { get; }
        long switch2_id { get; }
        long variable_id { get; }
        long variable_value { get; }
        ScriptString self_switch_ch { get; }
        long item_id { get; }
        long actor_id { get; }
    }

    [RubyClassBind("RPG::Event::Page")]
    public interface EventPage
    {
        /// <summary>
        /// This is the only settable member of EventPage, and it carries
        /// UninitializedPropertyStrategy instead of a Ruby path. C# code can therefore attach a
        /// Sprite to a page alongside the fields read from Ruby.
        /// </summary>
        [UninitializedPropertyStrategy]
        Sprite Sprite { get; set; }
       
        EventPageCondition condition { get; }
        DataObject graphic { get; }
        Data move_type { get; }
        long move_speed { get; }
        long move_frequency { get; }
        Data move_route { get; }
        Data walk_anime { get; }
        Data step_anime { get; }
        Data direction_fix { get; }
        Data through { get; }
        Data priority_type { get; }
        Data trigger { get; }
        /// <summary>
        /// Holds the page's commands in order, viewed through EventCommandList. The EventCommand_
        /// interfaces below describe individual entries by their code.
        /// </summary>
        EventCommandList list { get; }
    }

    /// <summary>
    /// This interface and MoveRoute pass typeof(RpgObject) as a second argument to RubyClassBind,
    /// which no other binding in this file does. Only code is typed, so any other field of a move
    /// command has to be reached through RawObject.
    /// </summary>
    [RubyClassBind("RPG::MoveCommand", typeof(RpgObject))]
    public interface MoveCommandBase : RubyRawObjectReference
    {
        long code { get; } 
    }
    [RubyClassBind("RPG::MoveRoute", typeof(RpgObject))]
    public interface MoveRoute
    {
        bool repeat { get; }
        bool skippable { get; }
        bool wait { get; }
        /// <summary>
        /// Each element is viewed as MoveCommandBase. Reading an element's arguments means going
        /// through its RawObject.
        /// </summary>
        RubyArrayBinder<MoveCommandBase> list { get; }
    }

    /// <summary>
    /// Every EventCommand_ interface binds to the same Ruby class, "RPG::EventCommand". What
    /// separates them is the numeric code in EventCommandClass, and each property's path selects
    /// one index of the parameters array. For example, param1 here reads parameters/1. A new
    /// command shape needs its own code, and its properties must match the stored parameter layout
    /// index by index.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(102L, "choices")]
    public interface EventCommand_ShowChoices : EventCommandBase, RubyRawObjectReference
    {
        /// <summary>
        /// Index 0 is itself an array of strings, so the choice texts form a nested array inside
        /// parameters.
        /// </summary>
        [BindToRubyObject("parameters/0")]
        RubyArrayBinder<ScriptString> param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(402L, "case of choices")]
    public interface EventCommand_IfPlayerPicksChoice : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        ScriptString? param1 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(117L, "run common event")]
    public interface EventCommand_RunCommonEvent : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    /// <summary>
    /// Its description ties this command to the 302 shop. EventCommand_Shop extends this interface,
    /// so changing any index or type here also changes how Shop reads parameters 0 to 3.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(605L, "extra data for #302 show shop")]
    public interface EventCommand_605 : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long itemKind { get; }
        [BindToRubyObject("parameters/1")]
        long itemID { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(401L, "show message - text")]
    public interface EventCommand_ShowMessage : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(101L, "show message - face")]
    public interface EventCommand_ShowMessageFace : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        /// <summary>
        /// The path, not the property name, selects the index. DeduplicationIndex therefore reads
        /// parameters/4 exactly as a param4 property would.
        /// </summary>
        [BindToRubyObject("parameters/4")]
        long DeduplicationIndex { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(104L, "select item")]
    public interface EventCommand_ItemInput : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(103L, "numeric input processing")]
    public interface EventCommand_NumericInput : EventCommandBase, RubyRawObjectReference
    { 
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(204L, "scroll map")]
    public interface EventCommand_ScrollMap : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
    }

    /// <summary>
    /// TeleportVehicle declares the same six-index layout under code 202, but the two interfaces
    /// are separate. A change to one layout does not carry over to the other.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(201L, "teleport player")]
    public interface EventCommand_TeleportPlayer : EventCommandBase, RubyRawObjectReference
    {
        /// <summary>
        /// This is kept as a long rather than a bool, so callers compare it against the stored
        /// number instead of treating it as a flag.
        /// </summary>
        [BindToRubyObject("parameters/0")]
        long UseVariables { get; }
        [BindToRubyObject("parameters/1")]
        long TargetMap { get; }
        [BindToRubyObject("parameters/2")]
        long TargetX { get; }
        [BindToRubyObject("parameters/3")]
        long TargetY { get; }
        [BindToRubyObject("parameters/4")]
        long Direction { get; }
        [BindToRubyObject("parameters/5")]
        long FadeType { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(202L, "teleport vehicle")]
    public interface EventCommand_TeleportVehicle : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long UseVariables { get; }
        [BindToRubyObject("parameters/1")]
        long TargetMap { get; }
        [BindToRubyObject("parameters/2")]
        long TargetX { get; }
        [BindToRubyObject("parameters/3")]
        long TargetY { get; }
        [BindToRubyObject("parameters/4")]
        long Direction { get; }
        [BindToRubyObject("parameters/5")]
        long FadeType { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(138L, "change window colour")]
    public interface EventCommand_ChangeWindowColor : EventCommandBase, RubyRawObjectReference
    {
        /// <summary>
        /// The value at index 0 is read as a Tone object, not as a number.
        /// </summary>
        [BindToRubyObject("parameters/0")]
        Tone param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(134L, "enable/disable saving")]
    public interface EventCommand_ChangeSaveEnabled : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(137L, "enable/disable formation menu")]
    public interface EventCommand_ChangeFormationMenuEnabled : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(135L, "enable/disable menu")]
    public interface EventCommand_ChangeMenuEnabled : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(129L, "add or remove party member")]
    public interface EventCommand_ChangePartyMember : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(126L, "add or remove item")]
    public interface EventCommand_ChangeInventory_Item : EventCommandBase, RubyRawObjectReference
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

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(127L, "add or remove weapon")]
    public interface EventCommand_ChangeInventoryWeapon : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        /// <summary>
        /// Unlike the four long parameters before it, this one is nullable, so callers must handle
        /// a missing value. EventCommand_ChangeInventoryArmor declares the same shape under code
        /// 128.
        /// </summary>
        [BindToRubyObject("parameters/4")]
        bool? param4 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(128L, "add or remove armor")]
    public interface EventCommand_ChangeInventoryArmor : EventCommandBase, RubyRawObjectReference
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
        bool? param4 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(132L, "change battle BGM")]
    public interface EventCommand_SetBattleBGM : EventCommandBase, RubyRawObjectReference
    {
        /// <summary>
        /// The value at index 0 is read as a BGM object. EventCommand_SetBattleEndME reads its
        /// index 0 as ME in the same way.
        /// </summary>
        [BindToRubyObject("parameters/0")]
        BGM param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(133L, "change battle-end ME")]
    public interface EventCommand_SetBattleEndME : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        ME param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(213L, "display speech balloon")]
    public interface EventCommand_ShowSpeechBalloon : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        bool param2 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(122L, "change variable")]
    public interface EventCommand_ChangeVariable : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        /// <summary>
        /// These three parameters are typed object because their types are not fixed by this
        /// interface. Callers must test the runtime type before casting, since unboxing a boxed
        /// value to the wrong type, such as an int to long, throws InvalidCastException.
        /// </summary>
        [BindToRubyObject("parameters/4")]
        object param4 { get; }
        [BindToRubyObject("parameters/5")]
        object param5 { get; }
        [BindToRubyObject("parameters/6")]
        object param6 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(121L, "set switch")]
    public interface EventCommand_ChangeSwitch : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(123L, "self-switch operation")]
    public interface EventCommand_ChangeSelfSwitch : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(124L, "timer operation")]
    public interface EventCommand_TimerOperation : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        /// <summary>
        /// Declared long? so a command without a usable value at index 1 can still be read. Callers
        /// must test HasValue before using it.
        /// </summary>
        [BindToRubyObject("parameters/1")]
        long? param1 { get; }
    }

    /// <summary>
    /// Interfaces 331 to 337 keep the code number in their names. Their parameters are exposed only
    /// by index, so their meanings come from the EventCommandClass descriptions.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(331L, "change enemy health")]
    public interface EventCommand_331 : EventCommandBase, RubyRawObjectReference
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
        bool param4 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(332L, "change enemy mana")]
    public interface EventCommand_332 : EventCommandBase, RubyRawObjectReference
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

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(333L, "change enemy state")]
    public interface EventCommand_333 : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(334L, "enemy full recovery")]
    public interface EventCommand_334 : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(335L, "display hidden enemy")]
    public interface EventCommand_335 : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(336L, "transform enemy")]
    public interface EventCommand_TransformEnemy : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(337L, "enemy play animation")]
    public interface EventCommand_337 : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(339L, "force battle action")]
    public interface EventCommand_ForceBattleAction : EventCommandBase, RubyRawObjectReference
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

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(203L, "move event")]
    public interface EventCommand_TeleportEvent : EventCommandBase, RubyRawObjectReference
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

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(319L, "set equipped item")]
    public interface EventCommand_EquipItem : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(230L, "wait N frames")]
    public interface EventCommand_Wait : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(324L, "change actor nickname")]
    public interface EventCommand_324 : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        ScriptString param1 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(136L, "enable/disable random encounters")]
    public interface EventCommand_ChangeRandomEncounterEnabled : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(323L, "change vehicle graphic")]
    public interface EventCommand_323 : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        ScriptString param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(408L, "comment - extra")]
    public interface EventCommand_408 : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(301L, "battle")]
    public interface EventCommand_Battle : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
        /// <summary>
        /// Indices 2 and 3 are read as bool while indices 0 and 1 are long. Swapping these types
        /// would make the bindings read the wrong kind of value.
        /// </summary>
        [BindToRubyObject("parameters/2")]
        bool param2 { get; }
        [BindToRubyObject("parameters/3")]
        bool param3 { get; }
    }

    /// <summary>
    /// Inherits parameters 0 to 3 from EventCommand_605, along with RawObject through that base,
    /// and adds index 4 as object. It repeats RubyClassBind and its own EventCommandClass code 302
    /// because C# attributes on a base interface are not reported for a derived interface.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(302L, "show shop")]
    public interface EventCommand_Shop : EventCommand_605
    {
        [BindToRubyObject("parameters/4")]
        object param4 { get; }
    }

    /// <summary>
    /// The three object parameters have no fixed type, and param4 is long?, so callers must inspect
    /// runtime types and HasValue before using them.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(111L, "conditional branch")]
    public interface EventCommand_If : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        object param1 { get; }
        [BindToRubyObject("parameters/2")]
        object param2 { get; }
        [BindToRubyObject("parameters/3")]
        object param3 { get; }
        [BindToRubyObject("parameters/4")]
        long? param4 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(355L, "run script")]
    public interface EventCommand_355 : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(505L, "#505 (editor oddity)")]
    public interface EventCommand_505 : EventCommandBase, RubyRawObjectReference
    {
        /// <summary>
        /// Index 0 holds a nested move command object rather than a primitive. Viewing it as
        /// MoveCommandBase makes its code and RawObject reachable.
        /// </summary>
        [BindToRubyObject("parameters/0")]
        MoveCommandBase param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(405L, "text for display scrolling text")]
    public interface EventCommand_ScrollText : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
    }

    /// <summary>
    /// DefineLabel and JumpToLabel both keep the label text at parameters/0. Nothing in these
    /// interfaces links a jump to its label, so callers must pair them up.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(118L, "define label")]
    public interface EventCommand_DefineLabel : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(119L, "jump to label")]
    public interface EventCommand_JumpToLabel : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        ScriptString param0 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(105L, "display scrolling text")]
    public interface EventCommand_ScrollTextStart : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        bool param1 { get; }
    }

    /// <summary>
    /// Indices 0 to 9 repeat EventCommand_PictureDisplay's types, and indices 10 and 11 are added.
    /// Unlike Shop and 605, the two interfaces are not linked by inheritance, so a type change to
    /// the shared indices must be made in both.
    /// </summary>
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(232L, "move picture")]
    public interface EventCommand_PictureMove : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        ScriptString param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        [BindToRubyObject("parameters/4")]
        long param4 { get; }
        [BindToRubyObject("parameters/5")]
        long param5 { get; }
        [BindToRubyObject("parameters/6")]
        long param6 { get; }
        [BindToRubyObject("parameters/7")]
        long param7 { get; }
        [BindToRubyObject("parameters/8")]
        long param8 { get; }
        [BindToRubyObject("parameters/9")]
        long param9 { get; }
        [BindToRubyObject("parameters/10")]
        long param10 { get; }
        [BindToRubyObject("parameters/11")]
        bool param11 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(231L, "display picture")]
    public interface EventCommand_PictureDisplay : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        ScriptString param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        long param3 { get; }
        [BindToRubyObject("parameters/4")]
        long param4 { get; }
        [BindToRubyObject("parameters/5")]
        long param5 { get; }
        [BindToRubyObject("parameters/6")]
        long param6 { get; }
        [BindToRubyObject("parameters/7")]
        long param7 { get; }
        [BindToRubyObject("parameters/8")]
        long param8 { get; }
        [BindToRubyObject("parameters/9")]
        long param9 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(233L, "rotate picture")]
    public interface EventCommand_PictureRotate : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        [BindToRubyObject("parameters/1")]
        long param1 { get; }
    }

    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(234L, "set picture colour tone")]
    public interface EventCommand_PictureSetTone : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
        /// <summary>
        /// The value at index 1 is read as a Tone, while the surrounding indices are long or bool.
        /// </summary>
        [BindToRubyObject("parameters/1")]
        Tone param1 { get; }
        [BindToRubyObject("parameters/2")]
        long param2 { get; }
        [BindToRubyObject("parameters/3")]
        bool param3 { get; }
    }
    [RubyClassBind("RPG::EventCommand")]
    [EventCommandClass(235L, "clear picture")]
    public interface EventCommand_PictureClear : EventCommandBase, RubyRawObjectReference
    {
        [BindToRubyObject("parameters/0")]
        long param0 { get; }
    }

    /// <summary>
    /// Effects and damage are exposed only as Data, so their inner fields must be read through Data
    /// or through RawObject; features is typed the same way.
    /// </summary>
    [RubyClassBind("RPG::Item")]
    public interface Item : RubyRawObjectReference
    {
        ScriptString description { get; }
        ScriptString name { get; }
        bool consumable { get; }
        long occasion { get; }
        long icon_index { get; }
        long price { get; }
        long scope { get; }
        long animation_id { get; }
        ScriptString note { get; }
        long speed { get; }
        long id { get; }
        Data features { get; }
        Data effects { get; }
        Data damage { get; }
        long success_rate { get; }
        long hit_type { get; }
        long itype_id { get; }
        long repeats { get; }
        long tp_gain { get; }
    }
}
