using System;
using System.IO;
using System.Text;
using Xunit;

namespace TET.Tests
{
    // every test runs on the one data manager that the program starts with, read from the bin folder
    public class DataManagerFixture
    {
        public unsafe DataManagerFixture()
        {
            // Zero-terminated for the native side; fixed pins the bytes during the call.
            fixed (byte* bin = Encoding.UTF8.GetBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin") + "\0"))
            {
                Assert.True(Module1.InitDataManager((sbyte*)bin));
            }
        }
    }

    [CollectionDefinition("TET")]
    public class TetCollection : ICollectionFixture<DataManagerFixture> { }
}
