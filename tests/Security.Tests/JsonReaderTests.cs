/*
 * Checks how JsonReader.CreateDictionary and GetFullPathValue read values: dotted keys, zero-based
 * bracket indexes, typed conversions, and what happens to the ref argument on failure.
 */
using System.Collections.Generic;
using ElreTor;
using Xunit;

namespace Security.Tests
{
    public class JsonReaderTests
    {
        [Fact]
        public void ReadsValuesByDottedAndIndexedPath()
        {
            JsonData data = JsonReader.CreateDictionary("{\"status\":\"ok\",\"items\":[{\"name\":\"a\"},{\"name\":\"b\",\"size\":\"7\"}]}");
            string status = "";
            string name = "";
            int size = 0;

            Assert.True(data.GetFullPathValue("status", ref status));
            Assert.Equal("ok", status);
            Assert.True(data.GetFullPathValue("items[1].name", ref name));
            Assert.Equal("b", name);
            // The JSON holds the string "7", and the int read converts it to 7.
            Assert.True(data.GetFullPathValue("items[1].size", ref size));
            Assert.Equal(7, size);
        }

        [Fact]
        public void TypedReadsKeepTheirRules()
        {
            JsonData data = JsonReader.CreateDictionary("{\"s\":\"3\",\"whole\":3.0,\"half\":3.5,\"o\":{\"x\":1}}");
            string text = "unchanged";
            int number = -1;

            Assert.False(data.GetFullPathValue("o.missing", ref text));
            // s is a string, so a path that steps into it fails just like a missing key.
            Assert.False(data.GetFullPathValue("s.x", ref text));
            Assert.Equal("unchanged", text);

            Assert.True(data.GetFullPathValue("s", ref number));
            Assert.Equal(3, number);
            number = -1;
            Assert.True(data.GetFullPathValue("whole", ref number));
            Assert.Equal(3, number);
            // 3.5 has a fraction and is refused as int, so number keeps the 3 from the previous
            // read.
            Assert.False(data.GetFullPathValue("half", ref number));
            Assert.Equal(3, number);

            // x holds the number 1, and a string read of it fails instead of converting.
            Assert.False(data.GetFullPathValue("o.x", ref text));
            Assert.Equal("unchanged", text);
        }

        [Fact]
        public void ArrayStringsAreReadAsPlainStrings()
        {
            JsonData data = JsonReader.CreateDictionary("{\"status\":\"ok\",\"systems\":{\"demo\":{\"authorities\":[\"equipment-export\",\"sbs-transform\"]}}}");
            List<object> authorities = null;

            Assert.True(data.GetFullPathValue("systems.demo.authorities", ref authorities));
            // Array elements come back as plain strings, so they compare equal to string literals.
            Assert.Equal(new object[] { "equipment-export", "sbs-transform" }, authorities);
        }
    }
}
