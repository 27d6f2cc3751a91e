/*
 * Tests for reading and writing Ruby Marshal data from game files. Each test loads fixture bytes
 * with GameData.Read and parses them with DataReader over a ByteSlice. The parsed tree then either
 * goes back through DataWriter, where the output must match the input exactly, or goes to
 * RubyObjectBindingMap.Get, which gives typed views of the decoded objects.
 */
using System;
using System.IO;
using System.Linq;
using Melbetro.RpgMaker;
using Xunit;

namespace Melbetro.Tests
{
    public class MarshalTests
    {
        [Theory]
        [InlineData("Map001.rvdata2")]
        [InlineData("System.rvdata2")]
        [InlineData("CommonEvents.rvdata2")]
        public void ReadAndWriteBackIsByteForByte(string file)
        {
            var bytes = GameData.Read("v1", Path.Combine("Data", file));
            var data = DataReader.Read(new ByteSlice(bytes));
            // Comparing the whole array means the writer must reproduce ordering, links and
            // encoding exactly, not just equivalent values.
            Assert.Equal(bytes, DataWriter.ToArray(data));
        }

        [Fact]
        public void AnObjectWithMarshalDumpIsCountedBeforeItsContents()
        {
            var bytes = GameData.Read("marshal", "Dumped.rvdata2");
            Assert.Equal(bytes, DataWriter.ToArray(DataReader.Read(new ByteSlice(bytes))));
        }

        [Fact]
        public void TruncatedDataFailsInsteadOfReadingPastTheEnd()
        {
            var bytes = GameData.Read("v1", "Data/Actors.rvdata2");
            // Cutting the last three bytes leaves the reader needing data past the end of the
            // slice. It must throw rather than return a partial object.
            Assert.Throws<IndexOutOfRangeException>(() => DataReader.Read(new ByteSlice(bytes.Take(bytes.Length - 3).ToArray())));
        }

        [Fact]
        public void BindingMapSeesWhatRubyWrote()
        {
            var objectMap = new RubyObjectBindingMap();
            var map = objectMap.Get<Map>(DataReader.Read(new ByteSlice(GameData.Read("v1", "Data/Map001.rvdata2"))));
            Assert.Equal(4, map.width);
            Assert.Equal(3, map.height);
            Assert.Equal("Town", (string)map.display_name);
            Assert.Equal(new long[] { 1, 2 }, map.events.Select(e => e.id));
            Assert.Equal(3, map.events.Last().x);
            Assert.Equal("Actor1", (string)map.events.First().pages[0].graphic.Get("character_name").AsString());
            // Asking again with the same raw object returns the very same Map instance, so
            // bindings are cached per underlying object.
            Assert.Same(map, objectMap.Get<Map>(map.RawObject));

            var actors = objectMap.Get<RubyArrayBinder<Actor>>(DataReader.Read(new ByteSlice(GameData.Read("v1", "Data/Actors.rvdata2"))));
            // Slot 0 of the actors array is nil, and it binds to null.
            Assert.Null(actors[0]);
            Assert.Equal("Eric", (string)actors[1].name);

            var system = objectMap.Get<SystemData>(DataReader.Read(new ByteSlice(GameData.Read("v1", "Data/System.rvdata2"))));
            // A nil entry stays null, and string entries come through as they are, including an
            // empty one.
            Assert.Equal(new string[] { null, "Door open", "" }, system.switches.Select(s => s?.ToString()));
            Assert.Equal("Max HP", (string)system.terms.params_[0]);
            Assert.Equal(1234567890, system.magic_number);
        }
    }
}
