/*
 * Wraps the Ruby array of RPG event command objects and converts it between a full form and a
 * reduced form. Deduplicate rewrites the raw array in place: repeated values between commands
 * become a shared index or a null placeholder, and some wait commands after a movement route are
 * dropped. Reduplicate rebuilds the full form from those placeholders. The two must alternate,
 * starting with Deduplicate, and isDeduplicated throws on any other order. LoadCommand maps a raw
 * command to its typed class through objectMap, and both passes use it.
 */
using Melbetro.Extensions;
using System;
using System.Collections.Generic;

namespace Melbetro.RpgMaker
{
    [RubyClassBind("Array")]
    public class EventCommandList
    {
        /// <summary>
        /// Binder over the raw command array; its RawObject is the DataArray that both passes clear
        /// and refill.
        /// </summary>
        public readonly RubyArrayBinder<DataObject> commands2;
        public readonly RubyObjectBindingMap objectMap;

        public EventCommandList(Data rawCommands, RubyObjectBindingMap objectMap)
            : this((DataArray)rawCommands, objectMap) { }

        public EventCommandList(DataArray rawCommands, RubyObjectBindingMap objectMap)
        {
            this.commands2 = objectMap.Get<RubyArrayBinder<DataObject>>(rawCommands);
            this.objectMap = objectMap;
        }

        /// <summary>
        /// Gets a second binder over the same raw array, typed as EventCommandBase, and first loads
        /// every element through LoadCommand so each is bound under the class its code selects; the
        /// values LoadCommand returns are discarded.
        /// </summary>
        public RubyArrayBinder<EventCommandBase> AllCommands()
        {
            var r = objectMap.Get<RubyArrayBinder<EventCommandBase>>(commands2.RawObject);
            for (int i = 0; i < r.Count; i++)
                LoadCommand(r.GetRaw(i), objectMap);
            return r;
        }

        private bool isDeduplicated = false;

        public void Deduplicate()
        {
            if (isDeduplicated) throw new NotImplementedException();
            isDeduplicated = true;

            // Numbers start at 1 because of the pre-increment: the first distinct parameters array
            // gets 1, the next gets 2, and a repeat of the first gets 1 again.
            var deduplicationIndex = 0;
            var deduplicationIndices = new Dictionary<DataArray, long>();
            var newCommands = new List<DataObject>();

            for (int i = 0; i < commands2.Count; i++)
            {
                newCommands.Add(commands2[i]);

                switch (newCommands.Last().Get("code").ToInteger())
                {
                    case 101: //  Show Message (Face)
                        {
                            // Commands whose parameters arrays compare equal as dictionary keys
                            // share one number, which is written into slot 4; Reduplicate reads it
                            // back as DeduplicationIndex.
                            var p = (DataArray)commands2[i].Get("parameters");
                            long did;
                            if (!deduplicationIndices.TryGetValue(p, out did))
                                deduplicationIndices.Add(p, did = ++deduplicationIndex);
                            p.Set(4, DataFixnum.Make(did));
                        }
                        break;
                    case 205:   //  Set Movement Route
                        {
                            var current = (EventCommand_205)LoadCommand(newCommands.Last(), objectMap);
                            // ok becomes true once any following command fails to hold the
                            // expected move object; if it stays false, every wait matched.
                            bool ok = false;
                            var ii = i;
                            foreach (var move in current.param1.list)
                            {
                                if (move.code == 0) //  end of movement list
                                    continue;

                                // Each move that is not the end marker is expected to be followed,
                                // in order, by one command whose first parameter is that same move
                                // object; each match has that parameter nulled.
                                ii++;
                                var wait = commands2[ii];
                                if (ReferenceEquals(move.RawObject, wait.Get("parameters").Get(0)))
                                    wait.Get("parameters").Set(0, null);
                                else
                                    ok = true;
                            }

                            // When every wait matched, i jumps past them, so they are never copied
                            // to newCommands and the list shrinks; Reduplicate regenerates them.
                            // Otherwise the waits stay, with matched parameters nulled. For
                            // example, a route of two moves plus an end marker, followed by two
                            // matching waits, ends with ii = i+2 and both waits are dropped.
                            if (!ok)
                                i = ii;
                        }
                        break;
                    case 402: //  When [**]
                        {
                            var current = (EventCommand_IfPlayerPicksChoice)LoadCommand(newCommands.Last(), objectMap);

                            // Scans backwards for the Show Choices command at the same indent that
                            // owns this branch; meeting a smaller indent first throws.
                            for (int ii = i - 1; ii >= 0; ii--)
                            {
                                var q = LoadCommand(commands2[ii], objectMap);
                                if (q.indent < current.indent)
                                    throw new NotImplementedException("(deduplicate): Indent check failed.");
                                if (q.indent == current.indent && q.code == 102 /*Show Choices*/)
                                {
                                    // param0 indexes the choice list; the branch label is nulled
                                    // only when it is the same string object as that choice,
                                    // because Reduplicate can fetch it back from the 102 command.
                                    if (ReferenceEquals(
                                        (DataString)q.RawObject.Get("parameters").Get(0).Get(current.param0),
                                        (DataString)current.RawObject.Get("parameters").Get(1)))
                                        current.RawObject.Get("parameters").Set(1, null);
                                    // Only the nearest Show Choices command at the same indent is
                                    // checked.
                                    break;
                                }
                            }
                        }
                        break;
                }
            }

            //  Replace the array
            commands2.RawObject.Properties.Clear();
            foreach (var x in newCommands)
                commands2.RawObject.Append(x);
        }

        public void Reduplicate()
        {
            if (!isDeduplicated) throw new NotImplementedException();
            isDeduplicated = false;

            var savedParameters = new Dictionary<long, DataArray>();
            var newCommands = new List<DataObject>();

            for (int i = 0; i < commands2.Count; i++)
            {
                newCommands.Add(commands2[i]);

                switch (commands2[i].Get("code").ToInteger())
                {
                    case 101: //  Show Message (Face)
                        {
                            var current = (EventCommand_ShowMessageFace)LoadCommand(commands2[i], objectMap);
                            var p = (DataArray)current.RawObject.Get("parameters");
                            // Five or more parameters marks the reduced form. All commands with
                            // the same DeduplicationIndex receive one shared new four-element
                            // array, built from the first four entries of the first such command,
                            // and the index is dropped.
                            if (p.Properties.Count >= 5)
                            {
                                DataArray saved;
                                if (!savedParameters.TryGetValue(current.DeduplicationIndex, out saved))
                                {
                                    saved = new DataArray();
                                    saved.Append(p.Properties.GetInteger(0));
                                    saved.Append(p.Properties.GetInteger(1));
                                    saved.Append(p.Properties.GetInteger(2));
                                    saved.Append(p.Properties.GetInteger(3));
                                    savedParameters.Add(current.DeduplicationIndex, saved);
                                }
                                current.RawObject.Set("parameters", saved);
                            }
                        }
                        break;
                    case 205:   //  Set Movement Route
                        {
                            var current = (EventCommand_205)LoadCommand(commands2[i], objectMap);
                            // A 505 directly after the route means Deduplicate kept the waits and
                            // only their nulled parameters need refilling; otherwise the waits
                            // were dropped and are rebuilt.
                            if (commands2[i + 1].Get("code").ToInteger() == 505)
                            {
                                var ii = i;
                                foreach (var move in current.param1.list)
                                {
                                    if (move.code == 0) //  end of movement list
                                        continue;

                                    ii++;
                                    var wait = (EventCommand_505)LoadCommand(commands2[ii], objectMap);
                                    // Only null slots are refilled, so waits that did not match
                                    // during Deduplicate keep their own values.
                                    if (wait.RawObject.Get("parameters").Get(0) == null)
                                        wait.RawObject.Get("parameters").Set(0, move.RawObject);
                                }
                            }
                            else
                            {
                                foreach (var move in current.param1.list)
                                {
                                    if (move.code == 0) //  end of movement list
                                        continue;

                                    // One new wait command per move that is not the end marker, at
                                    // the route's indent, with the move object as its only
                                    // parameter, placed straight after the route.
                                    var wait = new DataObject("RPG::EventCommand");
                                    wait.Set("indent", current.indent);
                                    wait.Set("code", 505);
                                    wait.Set("parameters", new DataArray());
                                    wait.Get("parameters").Set(0, move.RawObject);

                                    newCommands.Add(wait);
                                }   //  foreach move
                            }
                        }
                        break;
                    case 402: //  When [**]
                        {
                            var current = (EventCommand_IfPlayerPicksChoice)LoadCommand(commands2[i], objectMap);
                            // A non-null label was never reduced and is left alone.
                            if (current.RawObject.Get("parameters").Get(1) != null)
                                break;

                            for (int ii = i - 1; ii >= 0; ii--)
                            {
                                var q = LoadCommand(commands2[ii], objectMap);
                                if (q.indent < current.indent)
                                    throw new NotImplementedException("(deduplicate): Indent check failed.");
                                if (q.indent == current.indent && q.code == 102 /*Show Choices*/)
                                {
                                    // Restores the label as the same string object taken from the
                                    // owning Show Choices list.
                                    current.RawObject.Get("parameters").Set(1, q.RawObject.Get("parameters").Get(0).Get(current.param0));
                                    break;
                                }
                            }
                        }
                        break;
                }
            }

            //  Replace the array
            commands2.RawObject.Properties.Clear();
            foreach (var x in newCommands)
                commands2.RawObject.Append(x);
        }

        /// <summary>
        /// Looks up the class registered for the command's code in ClassIDs.eventCodeToType and
        /// asks objectMap for d bound as that class.
        /// </summary>
        public static EventCommandBase LoadCommand(Data d, RubyObjectBindingMap objectMap)
        {
            Type t = ClassIDs.eventCodeToType[d.Get("code").ToInteger()];
            return (EventCommandBase)objectMap.GetInner(t, d);
        }
    }
}
