/*
 * Checks three dialogs. Personal details saved by one Preferences form are read back by the next.
 * The exit handler clears CTET.running. InputBox returns its typed text on OK or Enter and null on
 * Cancel. Modal boxes are answered by a timer that fires inside ShowDialog's message loop.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TET.Tests
{
    [Collection("TET")]
    public class DialogTests
    {
        [Fact]
        public void SavedPersonalDetailsAreReadBackByTheNextForm()
        {
            string file = Path.Combine(Module1.GetBinDirectory(), "preferences.txt");
            // Deleting the file first makes the first form start with an empty name, whatever an
            // earlier run left behind.
            File.Delete(file);
            using (Preferences form = new Preferences())
            {
                Assert.Equal("", form.Controls["m_txtName"].Text);
                form.Controls["m_txtName"].Text = "Jane Doe";
                form.Controls["m_txtUserID"].Text = "123456";
                form.SavePreferences();
            }
            using (Preferences form = new Preferences())
            {
                Assert.Equal("Jane Doe", form.Controls["m_txtName"].Text);
                Assert.Equal("123456", form.Controls["m_txtUserID"].Text);
            }
            File.Delete(file);
        }

        [Fact]
        public void ExitStopsTheProgramLoop()
        {
            CTET tet = new CTET();
            Assert.True(tet.running);
            // The handler is called straight through reflection, with a null sender and null
            // arguments.
            typeof(CTET).GetMethod("FileExitClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tet, new object[] { null, null });
            Assert.False(tet.running);
        }

        // shows an input box and answers it with the given action
        static string Answer(Action<InputBox> answer, out InputBox box)
        {
            InputBox shown = box = new InputBox();
            new Form().AddOwnedForm(shown);
            // ShowDialog blocks until the box closes, so a 50 ms timer ticking in the dialog's own
            // loop gives the answer; it stops itself first so that it fires only once, then types
            // into txtName.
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
            // A carriage-return key press is answered like OK.
            Assert.Equal("typed", Answer(box => ConfigTests.Call(box, "KeyPressCallBack", null, new KeyPressEventArgs('\r')), out input));
            // Cancel yields null even though text was typed.
            Assert.Null(Answer(box => ((Button)box.Controls["button2"]).PerformClick(), out input));
        }
    }
}
