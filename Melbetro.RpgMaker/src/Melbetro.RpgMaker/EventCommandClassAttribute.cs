/*
 * Tags an interface with its event command number and a description. ClassIDs reads CommandID to
 * key its event tables, and the attribute may be placed only on interfaces.
 */
using System;

namespace Melbetro.RpgMaker
{
    [AttributeUsage(AttributeTargets.Interface)]
    class EventCommandClassAttribute : Attribute
    {
        public readonly long CommandID;
        public readonly string Description;

        public EventCommandClassAttribute(long commandID, string description)
        {
            CommandID = commandID;
            Description = description;
        }
    }
}
