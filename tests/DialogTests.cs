using System.IO;
using System.Reflection;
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
            typeof(CTET).GetMethod("FileExitClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tet, new object[] { null, null });
            Assert.False(tet.running);
        }
    }
}
