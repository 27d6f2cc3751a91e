/*
 * View of an enemy drop entry tagged with RPG::Enemy::DropItem, with three long fields.
 */
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    [RubyClassBind("RPG::Enemy::DropItem")]
    public interface EnemyDropItem
    {
        long denominator { get; }
        long kind { get; }
        long data_id { get; }
    }
}
