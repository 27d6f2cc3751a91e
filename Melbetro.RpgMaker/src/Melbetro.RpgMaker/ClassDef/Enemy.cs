/*
 * Read-only view of an enemy tagged with RPG::Enemy. actions and drop_items are typed arrays of
 * EnemyAction and EnemyDropItem, while features and params stay untyped Data.
 */
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    [RubyClassBind("RPG::Enemy")]
    public interface Enemy : RubyRawObjectReference
    {
        ScriptString name { get; }
        long gold { get; }
        long battler_hue { get; }
        long exp { get; }
        ScriptString battler_name { get; }
        RubyArrayBinder<EnemyAction> actions { get; }
        ScriptString note { get; }
        long id { get; }
        Data features { get; }
        Data @params { get; }
        RubyArrayBinder<EnemyDropItem> drop_items { get; }
        long icon_index { get; }
        ScriptString description { get; }
    }
}
