/*
 * Class marker for move commands whose description is discarded; ClassIDs takes the id from the
 * type name.
 */
using System;

namespace Melbetro.RpgMaker
{
    [AttributeUsage(AttributeTargets.Class)]
    class MoveCommandClassAttribute : Attribute
    {
        public MoveCommandClassAttribute(string description)
        {

        }
    }
}
