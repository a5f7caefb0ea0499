using Xunit;

namespace TET.Tests
{
    [Collection("TET")]
    public unsafe class NativeTests
    {
        [Fact]
        public void StringTableEntriesComeFromTheDataFile()
        {
            std.NativeDataRecord* strings = Module1.GetStrings((TETLib.DataManager*)Module1.GetDataManager());
            Assert.Equal("OK", Module1.TADGetPStringCStr(Module1.ElementAt(strings, 4)));
        }
    }
}
