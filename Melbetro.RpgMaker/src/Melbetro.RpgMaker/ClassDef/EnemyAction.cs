/*
 * View tagged with RPG::Enemy::Action. Both condition parameters are typed object, so this
 * interface does not fix their types.
 */
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    [RubyClassBind("RPG::Enemy::Action")]
    public interface EnemyAction
    {
        long condition_type { get; }
        long rating { get; }
        long skill_id { get; }
        object condition_param1 { get; }
        object condition_param2 { get; }
    }
}
