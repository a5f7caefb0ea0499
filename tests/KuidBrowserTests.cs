/*
 * Tests the KUID browser alone and through a GUIStringKUIDBrowser control. The first test searches
 * within each filter kind by name and by KUID text. The second places a browser in the data
 * manager's browser slot and opens it from the control's button. It then checks what Select and
 * the null-KUID button write back.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace TET.Tests
{
    [Collection("TET")]
    public unsafe class KuidBrowserTests
    {
        static string[] Listed(KUIDBrowser browser)
        {
            // Each item is the KUID text, a space, then the asset name.
            return ((ListBox)browser.Controls["m_KUIDList"]).Items.Cast<string>().ToArray();
        }

        [Fact]
        public void SearchListsTheAssetsOfTheFilterKindWhoseNameOrKuidHoldsTheText()
        {
            KUIDBrowser browser = new KUIDBrowser();
            Assert.Equal(new object[] { "scenery", "track", "bogey", "enginespec", "traincar" }, browser.m_filter.Items.Cast<object>());
            browser.m_filter.Text = "scenery";
            // Search ignores case on names: GUM finds both gum trees.
            browser.m_txtSearch.Text = "GUM";
            browser.PerformSearch();
            Assert.Equal(new[] { "<kuid:44179:60013> Gum tree", "<kuid:44179:60014> Gum tree dead" }, Listed(browser));
            // Digits match inside the KUID text too, including the kuid2 form.
            browser.m_txtSearch.Text = "1004";
            browser.PerformSearch();
            Assert.Equal(new[] { "<kuid2:52178:1004:2> Station lamp post" }, Listed(browser));
            browser.m_txtSearch.Text = "";
            browser.PerformSearch();
            // An empty search lists every asset of the kind, which is four for scenery.
            Assert.Equal(4, Listed(browser).Length);
            // Only the filter text changes here, with no PerformSearch, and the list is still
            // expected to show the track assets.
            browser.m_filter.Text = "track";
            // Cutting at the first space leaves the asset names.
            Assert.Equal(new[] { "Concrete sleeper track", "Wooden sleeper track", "Narrow gauge track" }, Listed(browser).Select(a => a.Substring(a.IndexOf(' ') + 1)));
            browser.m_txtSearch.Text = "gum";
            browser.PerformSearch();
            // gum matches none of the track assets.
            Assert.Empty(Listed(browser));
            browser.Dispose();
        }

        [Fact]
        public void BrowseFiltersOnTheKindAndSelectOrNullKuidWritesIntoTheControl()
        {
            GUIDataManager* dataManager = Module1.GetDataManager();
            KUIDBrowser browser = new KUIDBrowser();
            // The int at offset 268 of the data manager is taken as a GCHandle; pointing its
            // Target at this browser makes the control's button show this one.
            GCHandle browserSlot = (GCHandle)new IntPtr(*(int*)((nint)dataManager + 268));
            browserSlot.Target = browser;
            GUIStringKUIDBrowser control = new GUIStringKUIDBrowser();
            control.SetKUIDBrowser(null, "bogey", "<kuid:47103:2001>", "bogey");
            Form host = new Form();
            host.Controls.Add(control);
            host.Show();
            control.Controls.OfType<Button>().Single().PerformClick();
            Assert.True(browser.Visible);
            // Only three assets are listed, the bogey kind that the control was set up with.
            Assert.Equal(3, Listed(browser).Length);

            // Cleared here so the check after Select shows that the selection itself set the byte.
            Module1.SetModifiedState(dataManager, false);
            ((ListBox)browser.Controls["m_KUIDList"]).SelectedIndex = 2;
            ((Button)browser.Controls["m_btnSelect"]).PerformClick();
            // Index 2, the third bogey listed, is expected to write <kuid:47103:2010>.
            Assert.Equal("<kuid:47103:2010>", control.GetPath().Text);
            Assert.Equal(1, *(byte*)((nint)dataManager + 485));
            Assert.False(browser.Visible);

            browser.Show();
            ((Button)browser.Controls["m_btnNullKUID"]).PerformClick();
            // The null-KUID button writes <kuid:0:0> and leaves the tag name as it was.
            Assert.Equal("<kuid:0:0>", control.GetPath().Text);
            Assert.Equal("bogey", control.GetTagName().Text);
            host.Dispose();
            browser.Dispose();
        }
    }
}
