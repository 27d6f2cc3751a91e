/*
 * Declares forty-six empty static classes, MoveCommand_0 through MoveCommand_45, each carrying
 * only a MoveCommandClass attribute with a readable label. The number at the end of each class
 * name is the move command code the class stands for. For example, the text `505(move 1())` reads
 * into an RPG::MoveCommand whose code is 1, as the MoveFormReadsIntoAMoveCommand test checks. Code
 * 0 is the route terminator, and every other code from 1 to 45 is one step of a move route.
 */
namespace Melbetro.RpgMaker
{
    // RPG::MoveCommand codes, named by code as ClassIDs reads them (the `move N(...)` form of command text)
    [MoveCommandClass("end of route")] public static class MoveCommand_0 { }
    /// <summary>
    /// Codes 1 to 8 are single steps in eight directions: first down, left, right and up, then the
    /// four diagonals lower left, lower right, upper left and upper right.
    /// </summary>
    [MoveCommandClass("move down")] public static class MoveCommand_1 { }
    [MoveCommandClass("move left")] public static class MoveCommand_2 { }
    [MoveCommandClass("move right")] public static class MoveCommand_3 { }
    [MoveCommandClass("move up")] public static class MoveCommand_4 { }
    [MoveCommandClass("move lower left")] public static class MoveCommand_5 { }
    [MoveCommandClass("move lower right")] public static class MoveCommand_6 { }
    [MoveCommandClass("move upper left")] public static class MoveCommand_7 { }
    [MoveCommandClass("move upper right")] public static class MoveCommand_8 { }
    /// <summary>
    /// Codes 9 to 13 are steps whose direction depends on randomness, the player's position or the
    /// current facing rather than on a fixed direction.
    /// </summary>
    [MoveCommandClass("move at random")] public static class MoveCommand_9 { }
    [MoveCommandClass("move toward player")] public static class MoveCommand_10 { }
    [MoveCommandClass("move away from player")] public static class MoveCommand_11 { }
    [MoveCommandClass("one step forward")] public static class MoveCommand_12 { }
    [MoveCommandClass("one step backward")] public static class MoveCommand_13 { }
    [MoveCommandClass("jump")] public static class MoveCommand_14 { }
    [MoveCommandClass("wait")] public static class MoveCommand_15 { }
    /// <summary>
    /// Codes 16 to 19 turn in place, and they follow the same down, left, right, up order as the
    /// step codes 1 to 4.
    /// </summary>
    [MoveCommandClass("turn down")] public static class MoveCommand_16 { }
    [MoveCommandClass("turn left")] public static class MoveCommand_17 { }
    [MoveCommandClass("turn right")] public static class MoveCommand_18 { }
    [MoveCommandClass("turn up")] public static class MoveCommand_19 { }
    /// <summary>
    /// Codes 20 to 26 are relative or computed turns, the counterpart of the relative steps at
    /// codes 9 to 13.
    /// </summary>
    [MoveCommandClass("turn 90° right")] public static class MoveCommand_20 { }
    [MoveCommandClass("turn 90° left")] public static class MoveCommand_21 { }
    [MoveCommandClass("turn 180°")] public static class MoveCommand_22 { }
    [MoveCommandClass("turn 90° right or left")] public static class MoveCommand_23 { }
    [MoveCommandClass("turn at random")] public static class MoveCommand_24 { }
    [MoveCommandClass("turn toward player")] public static class MoveCommand_25 { }
    [MoveCommandClass("turn away from player")] public static class MoveCommand_26 { }
    /// <summary>
    /// Each on/off pair from 27 to 40 puts "on" at the odd code and "off" at the next even code;
    /// for example, 35 is direction fix on and 36 is direction fix off.
    /// </summary>
    [MoveCommandClass("switch on")] public static class MoveCommand_27 { }
    [MoveCommandClass("switch off")] public static class MoveCommand_28 { }
    [MoveCommandClass("change speed")] public static class MoveCommand_29 { }
    [MoveCommandClass("change frequency")] public static class MoveCommand_30 { }
    [MoveCommandClass("walking animation on")] public static class MoveCommand_31 { }
    [MoveCommandClass("walking animation off")] public static class MoveCommand_32 { }
    [MoveCommandClass("stepping animation on")] public static class MoveCommand_33 { }
    [MoveCommandClass("stepping animation off")] public static class MoveCommand_34 { }
    [MoveCommandClass("direction fix on")] public static class MoveCommand_35 { }
    [MoveCommandClass("direction fix off")] public static class MoveCommand_36 { }
    [MoveCommandClass("pass-through on")] public static class MoveCommand_37 { }
    [MoveCommandClass("pass-through off")] public static class MoveCommand_38 { }
    [MoveCommandClass("transparent on")] public static class MoveCommand_39 { }
    [MoveCommandClass("transparent off")] public static class MoveCommand_40 { }
    [MoveCommandClass("change graphic")] public static class MoveCommand_41 { }
    [MoveCommandClass("change opacity")] public static class MoveCommand_42 { }
    [MoveCommandClass("change blending")] public static class MoveCommand_43 { }
    [MoveCommandClass("play SE")] public static class MoveCommand_44 { }
    /// <summary>
    /// Code 45 is the highest code declared here, so a code above it has no marker class.
    /// </summary>
    [MoveCommandClass("script")] public static class MoveCommand_45 { }
}
