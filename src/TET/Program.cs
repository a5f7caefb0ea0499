/*
 * Starts the editor: it loads the data manager from the bin folder, then creates the main window
 * and the KUID browser. It then runs its own loop of rendering, message pumping and the browser's
 * count-down until the main window clears running.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace TET
{
    static unsafe class Program
    {
        [STAThread]
        static int Main()
        {
            // the data files stand in the bin folder beside the program
            string binDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin");
            // The path is pinned as zero-terminated UTF-8 bytes for the native call.
            fixed (sbyte* bin = (sbyte[])(Array)System.Text.Encoding.UTF8.GetBytes(binDirectory + "\0"))
            {
                if (!Module1.InitDataManager(bin))
                {
                    MessageBox.Show("The data files were not found in " + binDirectory, "TET");
                    return 1;
                }
            }
            CTET tet = new CTET();
            if (!Module1.CreateKuidBrowser(Module1.GetDataManager(), tet.m_renderingData))
            {
                return 1;
            }
            tet.Show();
            // Slot 268 of the data manager holds a handle whose target is the KUID browser window.
            KUIDBrowser browser = (KUIDBrowser)GCHandle.FromIntPtr(new IntPtr(*(int*)((nint)Module1.GetDataManager() + 268))).Target;
            while (tet.running)
            {
                Module1.RenderFrame(tet.m_renderingData, tet.m_isAnimated);
                Application.DoEvents();
                // typing in the KUID browser searches again once the count-down has run out
                if (browser.GetCounter() > 0)
                {
                    browser.SetCounter(browser.GetCounter() - 1);
                    if (browser.GetCounter() == 0) browser.Show();
                }
                // The 20 ms pause caps the loop at about 50 frames a second.
                Thread.Sleep(20);
            }
            return 0;
        }
    }
}
