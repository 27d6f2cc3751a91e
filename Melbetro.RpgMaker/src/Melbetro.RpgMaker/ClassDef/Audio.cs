namespace Melbetro.RpgMaker
{
    /// <summary>
    /// The four audio interfaces share SoundInfo's members and differ only in the Ruby class name
    /// they bind.
    /// </summary>
    [RubyClassBind("RPG::BGM", typeof(RpgObject))]
    public interface BGM : SoundInfo
    {
    }

    [RubyClassBind("RPG::BGS", typeof(RpgObject))]
    public interface BGS : SoundInfo
    {
    }

    [RubyClassBind("RPG::ME", typeof(RpgObject))]
    public interface ME : SoundInfo
    {
    }

    [RubyClassBind("RPG::SE", typeof(RpgObject))]
    public interface SE : SoundInfo
    {
    }

    /// <summary>RGSS's Tone: four doubles in a custom dump.</summary>
    [RubyClassBind("Tone", typeof(RpgObject))]
    public interface Tone : RubyRawObjectReference
    {
    }
}

namespace Melbetro.Reflection.Ruby
{
    using Melbetro.RpgMaker;

    /// <summary>RGSS's Color: four doubles in a custom dump.</summary>
    [RubyClassBind("Color", typeof(RpgObject))]
    public interface Color : RubyRawObjectReference
    {
    }
}
