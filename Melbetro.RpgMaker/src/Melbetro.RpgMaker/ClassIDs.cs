/*
 * Builds lookup tables, once in the static constructor, between command numbers, names and the
 * types that model them. It scans every type in the assembly holding RpgClassLoader. Types with
 * EventCommandClass fill the three event tables, and types with MoveCommandClass fill the three
 * move tables. Because this runs in a type initializer, any exception here, such as a duplicate
 * key from Add, surfaces as a TypeInitializationException on first use of ClassIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Melbetro.Reflection.Ruby;

namespace Melbetro.RpgMaker
{
    public static class ClassIDs
    {
        public static readonly Dictionary<string, Type> eventNameToType = new Dictionary<string, Type>();
        public static readonly Dictionary<long, Type> eventCodeToType = new Dictionary<long, Type>();
        public static readonly Dictionary<Type, long> eventTypeToCode = new Dictionary<Type, long>();

        public static readonly Dictionary<string, Type> moveNameToType = new Dictionary<string, Type>();
        public static readonly Dictionary<long, Type> moveCodeToType = new Dictionary<long, Type>();
        public static readonly Dictionary<Type, long> moveTypeToCode = new Dictionary<Type, long>();

        static ClassIDs()
        {
            var types = typeof(RpgClassLoader).Assembly.GetTypes();

            foreach (var type in types)
            {
                {
                    var attrs = type.GetCustomAttributes(typeof(EventCommandClassAttribute), false);
                    if (attrs.Length != 0)
                    {
                        var attribute = (EventCommandClassAttribute)attrs.Single();

                        // The name key is the text after the EventCommand_ prefix, so
                        // EventCommand_108 gives "108", while the code key comes from the
                        // attribute's CommandID.
                        eventNameToType.Add(type.Name.Substring("EventCommand_".Length), type);
                        eventCodeToType.Add(attribute.CommandID, type);
                        eventTypeToCode.Add(type, attribute.CommandID);
                    }
                }
                {
                    var attrs = type.GetCustomAttributes(typeof(MoveCommandClassAttribute), false);
                    if (attrs.Length != 0)
                    {
                        var attribute = (MoveCommandClassAttribute)attrs.Single();

                        moveNameToType.Add(type.Name.Substring("MoveCommand_".Length), type);
                        // The move attribute stores no number, so the id is parsed from the name
                        // suffix: MoveCommand_12 would give 12, and a non-numeric suffix makes
                        // long.Parse throw.
                        var id = long.Parse(type.Name.Substring("MoveCommand_".Length));
                        moveCodeToType.Add(id, type);
                        moveTypeToCode.Add(type, id);
                    }
                }
            }
        }
    }
}
