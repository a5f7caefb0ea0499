using System;
using System.Reflection;
using System.Windows.Forms;
using Jet;
using Xunit;

namespace TET.Tests
{
    [Collection("TET")]
    public unsafe class NativeTests
    {
        static PString* NewPString(string text)
        {
            PString* str = Module1.ResetHandle((PString*)Module1.operator_new(4u));
            Module1.AssignPString(str, text);
            return str;
        }

        [Fact]
        public void EqualTextsShareOneCachedNodeWhoseCountsGoUpAndDown()
        {
            int* cache = (int*)*Module1.stringCache;
            int total = cache[1];
            PString* first = NewPString("shared text");
            PString* second = NewPString("shared text");
            PString* other = NewPString("other text");
            Assert.Equal(*(int*)first, *(int*)second);
            Assert.NotEqual(*(int*)first, *(int*)other);
            Assert.Equal(2, *(int*)(*(int*)first + 16));
            Assert.Equal(total + 3, cache[1]);
            Module1.ReleaseHandle(second);
            Assert.Equal(1, *(int*)(*(int*)first + 16));
            Module1.AssignPString(first, "other text");
            Assert.Equal(*(int*)first, *(int*)other);
            Assert.Equal(total + 2, cache[1]);
            Assert.Equal("other text", Module1.TADGetPStringCStr(first));
        }

        static int* Vector(params int[] values)
        {
            int* vector = (int*)Module1.NewVector();
            foreach (int value in values) Module1.PushBack(vector, value);
            return vector;
        }

        static int[] Values(int* vector)
        {
            int[] values = new int[(vector[2] - vector[1]) / 4];
            for (int index = 0; index < values.Length; index++) values[index] = *(int*)(vector[1] + index * 4);
            return values;
        }

        [Fact]
        public void VectorHelpersOfEachModuleFile()
        {
            // Module1.cs: rotate [first, last) so that mid comes first
            int* rotated = Vector(1, 2, 3, 4, 5, 6);
            Module1.RotateTagRange((TETLib.Tag**)rotated[1], (TETLib.Tag**)(rotated[1] + 8), (TETLib.Tag**)rotated[2], null, null);
            Assert.Equal(new[] { 3, 4, 5, 6, 1, 2 }, Values(rotated));
            // Module1_2.cs: assignment into a shorter, then a longer vector
            int* target = Vector(9);
            Module1.CopyTagVector((std.NativeTagList*)target, (std.NativeTagList*)Vector(1, 2, 3));
            Assert.Equal(new[] { 1, 2, 3 }, Values(target));
            Module1.CopyTagVector((std.NativeTagList*)target, (std.NativeTagList*)Vector(7));
            Assert.Equal(new[] { 7 }, Values(target));
            // CCP2005.cs: copies of C strings moved back by one place
            int* strings = Vector(0, 0, 0);
            for (int index = 0; index < 2; index++)
            {
                byte* text = (byte*)Module1.operator_new(3u);
                text[0] = (byte)('a' + index);
                text[1] = (byte)'!';
                text[2] = 0;
                Module1.CopyAnsiString((AnsiString*)(strings[1] + index * 4), (AnsiString*)&text);
            }
            Module1.MoveAnsiStringsBackward((AnsiString*)strings[1], (AnsiString*)(strings[1] + 8), (AnsiString*)(strings[1] + 12));
            Assert.Equal("a!", Module1.CString((byte*)*(int*)(strings[1] + 4)));
            Assert.Equal("b!", Module1.CString((byte*)*(int*)(strings[1] + 8)));
            Assert.Equal(3u, Module1.GetAnsiVectorSize((std.AnsiStringVector*)strings));
        }

        [Fact]
        public void StringTableEntriesAreReadThroughGetStringEntry()
        {
            MethodInfo entry = typeof(CTET).GetMethod("GetStringEntry", BindingFlags.Static | BindingFlags.NonPublic);
            Assert.Equal("Delete", Module1.TADGetPStringCStr((PString*)Pointer.Unbox(entry.Invoke(null, new object[] { 40 }))));
            Assert.Equal("Edit", Module1.TableText(146));
        }

        // shows an input box and answers it with the given action
        static string Answer(Action<InputBox> answer, out InputBox box)
        {
            InputBox shown = box = new InputBox();
            new Form().AddOwnedForm(shown);
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate { timer.Stop(); shown.Controls["txtName"].Text = "typed"; answer(shown); };
            timer.Start();
            shown.ShowDialog();
            return shown.GetValue();
        }

        [Fact]
        public void InputBoxReturnsTheTypedTextOnOkAndEnterAndNullOnCancel()
        {
            Assert.Equal("typed", Answer(box => ((Button)box.Controls["button1"]).PerformClick(), out InputBox input));
            Assert.Equal(new[] { "Enter the value:", "OK", "Cancel", "TET" }, new[] { input.Controls["label1"].Text, input.Controls["button1"].Text, input.Controls["button2"].Text, input.Text });
            Assert.Equal("typed", Answer(box => ConfigTests.Call(box, "KeyPressCallBack", null, new KeyPressEventArgs('\r')), out input));
            Assert.Null(Answer(box => ((Button)box.Controls["button2"]).PerformClick(), out input));
        }
    }
}
