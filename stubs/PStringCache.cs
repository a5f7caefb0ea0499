// Stand-in for Jet's string cache (the engine's PString): a PString is 4 bytes holding a node,
// node +16 its reference count, +24 its NUL-terminated text; the cache +4 counts all references.
// Equal texts share one node, so PStrings compare by node.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

internal partial class Module1
{
    // the cell that holds the PStringCache*
    internal static unsafe int* stringCache;
    static readonly Dictionary<string, int> m_cachedNodes = new Dictionary<string, int>();

    static unsafe string NodeText(Jet.PStringCache.Node* node) { return CString((byte*)node + 24); }

    internal static unsafe string CString(byte* text)
    {
        int length = 0;
        while (text[length] != 0) length++;
        return Encoding.UTF8.GetString(text, length);
    }

    internal static unsafe void LockStringCache(Jet.PStringCache* cache) { Monitor.Enter(m_cachedNodes); }

    internal static unsafe void UnlockStringCache(Jet.PStringCache* cache) { Monitor.Exit(m_cachedNodes); }

    internal static unsafe Jet.PStringCache.Node* AddCachedString(Jet.PStringCache* cache, byte* text)
    {
        LockStringCache(cache);
        try
        {
            string key = CString(text);
            if (!m_cachedNodes.TryGetValue(key, out int node))
            {
                int length = Encoding.UTF8.GetByteCount(key);
                node = (int)operator_new((uint)(25 + length));
                *(int*)((nint)node + 16) = 0;
                Buffer.MemoryCopy(text, (void*)((nint)node + 24), length + 1, length + 1);
                m_cachedNodes[key] = node;
            }
            *(int*)((nint)node + 16) = *(int*)((nint)node + 16) + 1;
            *(int*)((nint)cache + 4) = *(int*)((nint)cache + 4) + 1;
            return (Jet.PStringCache.Node*)node;
        }
        finally { UnlockStringCache(cache); }
    }

    internal static unsafe void ReleaseCachedString(Jet.PStringCache* cache, Jet.PStringCache.Node* node)
    {
        LockStringCache(cache);
        *(int*)((nint)cache + 4) = *(int*)((nint)cache + 4) - 1;
        if ((*(int*)((nint)node + 16) = *(int*)((nint)node + 16) - 1) == 0)
        {
            m_cachedNodes.Remove(NodeText(node));
            operator_delete(node);
        }
        UnlockStringCache(cache);
    }

    // the cached node that holds the same text as the given one
    internal static unsafe int InternCachedString(int cache, int node)
    {
        lock (m_cachedNodes) return node == 0 ? 0 : m_cachedNodes[NodeText((Jet.PStringCache.Node*)node)];
    }

    internal static unsafe string TADGetPStringCStr(Jet.PString* str)
    {
        int node = *(int*)str;
        return node == 0 ? "" : NodeText((Jet.PStringCache.Node*)node);
    }
}
