// Stand-in for Jet's renderer (the engine's 3D viewport): no 3D is drawn. LoadRenderingWindows ties
// the RenderingData to the viewport picture box, which then shows a plain placeholder for the loaded
// mesh: its file name in a frame, moving while the view is animated.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Jet;

namespace Jet
{
    // +0 GCHandle of the viewport PictureBox, +4 PString of the mesh file, +8 frames animated
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct RenderingData { }
}

internal partial class Module1
{
    static unsafe PictureBox Viewport(RenderingData* renderingData)
    {
        return (PictureBox)((GCHandle)new IntPtr(*(int*)renderingData)).Target;
    }

    internal static unsafe bool LoadRenderingWindows(TETLib.DataManager* dataManager, RenderingData* renderingData)
    {
        *(int*)((nint)renderingData + 4) = 0;
        *(int*)((nint)renderingData + 8) = 0;
        nint data = (nint)renderingData;
        Viewport(renderingData).Paint += (sender, e) => DrawViewport((RenderingData*)data, e.Graphics);
        return true;
    }

    internal static unsafe void LoadRenderingMesh(RenderingData* renderingData, string file)
    {
        AssignPString((PString*)((nint)renderingData + 4), file);
        Viewport(renderingData).Invalidate();
    }

    // called from the program's loop: an animated view moves on a frame
    internal static unsafe void RenderFrame(RenderingData* renderingData, bool animated)
    {
        if (!animated) return;
        (*(int*)((nint)renderingData + 8))++;
        Viewport(renderingData).Invalidate();
    }

    static unsafe void DrawViewport(RenderingData* renderingData, Graphics graphics)
    {
        PString* mesh = (PString*)((nint)renderingData + 4);
        if (TADGetPStringCStr(mesh).Length == 0) return;
        Rectangle bounds = Viewport(renderingData).ClientRectangle;
        bounds.Inflate(-12, -12);
        graphics.Clear(Color.FromArgb(24, 28, 36));
        graphics.DrawRectangle(Pens.SlateGray, bounds);
        int shift = (int)(20 * Math.Sin(*(int*)((nint)renderingData + 8) / 8.0));
        using (StringFormat centre = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
        {
            graphics.DrawString(Path.GetFileName(TADGetPStringCStr(mesh)), SystemFonts.DefaultFont, Brushes.Gainsboro, new RectangleF(bounds.X, bounds.Y + shift, bounds.Width, bounds.Height), centre);
        }
    }
}
