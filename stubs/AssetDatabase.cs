// Stand-in for the Trainz asset database (TAD): the assets are read from a small list shipped
// in the bin folder, assets.txt, one a line: kuid, kind, name ("<kuid:44179:60013> scenery Gum tree").
using System;
using System.Collections.Generic;
using System.IO;

internal partial class Module1
{
    // each asset as { kuid, kind, name }
    static List<string[]> m_assets;

    static List<string[]> TADGetAssets()
    {
        if (m_assets == null)
        {
            m_assets = new List<string[]>();
            foreach (string line in File.ReadAllLines(Path.Combine(GetBinDirectory(), "assets.txt")))
            {
                string[] asset = line.Split(new char[] { ' ' }, 3);
                if (asset.Length == 3) m_assets.Add(asset);
            }
        }
        return m_assets;
    }

    // the kinds of the asset list, in the order they first appear
    internal static string[] TADGetAssetKinds()
    {
        List<string> kinds = new List<string>();
        foreach (string[] asset in TADGetAssets())
        {
            if (!kinds.Contains(asset[1])) kinds.Add(asset[1]);
        }
        return kinds.ToArray();
    }

    // the assets of the kind whose KUID or name holds the text (any case), each as "kuid name"
    internal static List<string> TADSearchAssets(string kind, string text)
    {
        List<string> found = new List<string>();
        foreach (string[] asset in TADGetAssets())
        {
            if (asset[1] == kind && (asset[0] + " " + asset[2]).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                found.Add(asset[0] + " " + asset[2]);
            }
        }
        return found;
    }

    // the real database works in the background and is given time here; the list has nothing to yield
    internal static void TADForceDatabaseYield()
    {
    }
}
