/*
 * xUnit tests for event command lists read from the generated game data. They check typed access
 * to commands by code, and the round trip of a map, troops and common events through Deduplicate,
 * command text and Reduplicate back to identical bytes. They also check how the text parser
 * handles move commands, decimal and hex numbers, and errors that must name their line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melbetro.RpgMaker;
using Xunit;

namespace Melbetro.Tests
{
    public class EventCommandTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own binding map.
        /// </summary>
        readonly RubyObjectBindingMap objectMap = new RubyObjectBindingMap();

        /// <summary>
        /// Files come from the game "v1" that GameData generates, and DataReader reads them into
        /// raw data.
        /// </summary>
        Data ReadData(string file) => DataReader.Read(new ByteSlice(GameData.Read("v1", "Data/" + file)));

        /// <summary>
        /// These tests use only the first event's first page.
        /// </summary>
        EventCommandList FirstPageList(Map map) => map.events.First().pages[0].list;

        [Fact]
        public void AllCommandsGivesEachCodeItsOwnInterface()
        {
            var commands = FirstPageList(objectMap.Get<Map>(ReadData("Map001.rvdata2"))).AllCommands().ToList();
            Assert.Equal(45, commands.Count);
            // Every command must implement the type that ClassIDs.eventCodeToType maps its code
            // to.
            Assert.All(commands, c => Assert.IsAssignableFrom(ClassIDs.eventCodeToType[c.code], c));
            // Single also checks that the list contains exactly one code 201 command.
            var teleport = Assert.IsAssignableFrom<EventCommand_TeleportPlayer>(commands.Single(c => c.code == 201));
            Assert.Equal(2, teleport.TargetMap);
            // The list ends with a code 0 command.
            Assert.IsAssignableFrom<EventCommand_0>(commands.Last());
            Assert.Equal("p 2", (string)commands.OfType<EventCommand_655>().Single().param0);
        }

        static List<string> ToText(EventCommandList list, RubyObjectBindingMap objectMap)
        {
            var writer = new CommandTextWriter(objectMap);
            foreach (var command in list.AllCommands())
            {
                writer.StartLine();
                writer.WriteScript(command);
                writer.EndLine();
            }
            return writer.lines;
        }

        /// <summary>
        /// Clears the raw command array in place and refills it, so the map keeps the same list
        /// object and only its contents change. With 0 passed to ReadCommand2, the indent still
        /// comes from the line's leading spaces.
        /// </summary>
        void ReadBackInto(EventCommandList list, List<string> lines)
        {
            var reader = new CommandTextReader(objectMap);
            list.commands2.RawObject.Properties.Clear();
            foreach (var line in CommandTextReader.TokenizeLines(lines))
                list.commands2.RawObject.Append(reader.ReadCommand2(0, line));
        }

        [Fact]
        public void DeduplicatedMapThroughTextAndBackIsByteForByte()
        {
            var original = GameData.Read("v1", "Data/Map001.rvdata2");
            var map = objectMap.Get<Map>(DataReader.Read(new ByteSlice(original)));
            // After Deduplicate the text has no 505 lines, so Reduplicate must restore them after
            // the read-back for the bytes to match.
            map.Deduplicate();
            var list = FirstPageList(map);
            var lines = ToText(list, objectMap);
            Assert.Contains("ShowMessageFace(\"Actor1\",0,0,2,1)", lines);
            // After Deduplicate, IfPlayerPicksChoice's second parameter is null, and it prints as
            // null.
            Assert.Contains("IfPlayerPicksChoice(0,null)", lines);
            Assert.DoesNotContain(lines, l => l.Contains("505("));
            // A command with no name prints as its number, and the single leading space stands for
            // indent 1.
            Assert.Contains(" 355(\"p 1\")", lines);
            // A parameter that the text form cannot spell out prints as a bytes(...) form, and
            // only its opening bytes are checked here.
            Assert.Contains(lines, l => l.StartsWith("223(bytes(0x04,0x08,0x75"));

            ReadBackInto(list, lines);
            map.Reduplicate();
            // The rewritten map must equal the file as generated, byte for byte.
            Assert.Equal(original, DataWriter.ToArray(map.RawObject));
        }

        [Fact]
        public void TroopsAndCommonEventsDeduplicateAndReduplicate()
        {
            var troopBytes = GameData.Read("v1", "Data/Troops.rvdata2");
            // A top-level array of troops is bound as RubyArrayBinder<Troop> through the same
            // binding map, and Deduplicate and Reduplicate work on it just as they do on a map.
            var troops = objectMap.Get<RubyArrayBinder<Troop>>(DataReader.Read(new ByteSlice(troopBytes)));
            troops.Deduplicate();
            var choice = troops[1].pages[0].list.AllCommands().OfType<EventCommand_IfPlayerPicksChoice>().First();
            Assert.Null(choice.RawObject.Get("parameters").Get(1));
            troops.Reduplicate();
            Assert.Equal(troopBytes, DataWriter.ToArray(troops.RawObject));

            var commonBytes = GameData.Read("v1", "Data/CommonEvents.rvdata2");
            var common = objectMap.Get<RubyArrayBinder<CommonEvent>>(DataReader.Read(new ByteSlice(commonBytes)));
            common.Deduplicate();
            Assert.Equal(43, common[1].list.commands2.Count);
            common.Reduplicate();
            Assert.Equal(commonBytes, DataWriter.ToArray(common.RawObject));
        }

        [Fact]
        public void MoveFormReadsIntoAMoveCommand()
        {
            // The two leading spaces become indent 2, even though ReadCommand2 is given 0.
            var line = CommandTextReader.TokenizeLines(new List<string> { "  505(move 1())" }).Single();
            var command = new CommandTextReader(objectMap).ReadCommand2(0, line);
            Assert.Equal(2, command.Get("indent").ToInteger());
            var move = command.Get("parameters").Get(0);
            // The `move N()` form inside a 505 command builds an RPG::MoveCommand object whose
            // code is N.
            Assert.Equal("RPG::MoveCommand", move.ClassName);
            Assert.Equal(1, move.Get("code").ToInteger());
        }

        [Fact]
        public void NumbersInTextAreDecimalOrHex()
        {
            // The name ChangeSwitch resolves to code 121. "0x1F" reads as 31 and "-5" keeps its
            // sign. The trailing // comment does not become a parameter.
            var line = CommandTextReader.TokenizeLines(new List<string> { "ChangeSwitch(0x1F,-5,12) // comment" }).Single();
            var parameters = new CommandTextReader(objectMap).ReadCommand2(0, line).Get("parameters");
            Assert.Equal(121, ClassIDs.eventTypeToCode[typeof(EventCommand_ChangeSwitch)]);
            Assert.Equal(new long[] { 31, -5, 12 }, parameters.GetArrayElements().Select(p => p.Second.ToInteger()));
        }

        [Theory]
        [InlineData("ok()\n101(\"unclosed)", 2)]
        [InlineData("121(1,1,0", 1)]
        public void FaultyTextNamesItsLine(string text, int lineNumber)
        {
            var reader = new CommandTextReader(objectMap);
            var ex = Assert.Throws<ParseFailException>(() =>
            {
                // The error may come from TokenizeLines or from ReadCommand2; either way, its
                // message must start with that line's number.
                foreach (var line in CommandTextReader.TokenizeLines(text.Split('\n').ToList()))
                    if (line.LineNumber == lineNumber)
                        reader.ReadCommand2(0, line);
            });
            Assert.StartsWith("Parse Error on line " + lineNumber, ex.Message);
        }
    }
}
