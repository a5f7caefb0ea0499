// Stand-in for the C runtime and Win32 that the program was linked against (MSVC CRT, user32):
// operator new/delete, memmove_s, strtol, _invalid_parameter_noinfo and MessageBoxA.
// operator new serves every native struct from one arena mapped below 2 GiB, so that the
// 32-bit pointers that the code keeps in ints stay whole on a 64-bit runtime.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    const int ArenaSize = 256 << 20;
    static int m_arenaTop;
    static int m_arenaEnd;
    // freed blocks by their size, handed out again by operator new
    static readonly Dictionary<int, Stack<int>> m_freeBlocks = new Dictionary<int, Stack<int>>();

    [DllImport("libc")] static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);
    [DllImport("libc")] static extern int munmap(IntPtr addr, UIntPtr length);

    static unsafe Module1()
    {
        for (long hint = 0x10000000; m_arenaTop == 0 && hint < 0x70000000; hint += 0x10000000)
        {
            // PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE
            IntPtr arena = mmap(new IntPtr(hint), (UIntPtr)ArenaSize, 3, 0x4022, -1, IntPtr.Zero);
            if (arena.ToInt64() > 0 && arena.ToInt64() + ArenaSize < int.MaxValue) m_arenaTop = (int)arena.ToInt64();
            else if (arena.ToInt64() != -1) munmap(arena, (UIntPtr)ArenaSize);
        }
        if (m_arenaTop == 0) throw new OutOfMemoryException("no memory could be mapped below 2 GiB");
        m_arenaEnd = m_arenaTop + ArenaSize;
        stringCache = (int*)operator_new(4u);
        *stringCache = (int)operator_new(8u);
        *(int*)((nint)(*stringCache) + 4) = 0;
    }

    // each block is preceded by 16 bytes that hold its size
    internal static unsafe void* operator_new(uint size)
    {
        int blockSize = (int)((size + 15u) & ~15u) + 16;
        lock (m_freeBlocks)
        {
            int block;
            if (m_freeBlocks.TryGetValue(blockSize, out Stack<int> free) && free.Count > 0) block = free.Pop();
            else
            {
                if (m_arenaEnd - m_arenaTop < blockSize) throw new OutOfMemoryException();
                block = m_arenaTop;
                m_arenaTop += blockSize;
            }
            *(int*)(nint)block = blockSize;
            return (void*)(nint)(block + 16);
        }
    }

    internal static unsafe void operator_delete(void* memory)
    {
        if (memory == null) return;
        int block = (int)memory - 16;
        int blockSize = *(int*)(nint)block;
        lock (m_freeBlocks)
        {
            if (!m_freeBlocks.TryGetValue(blockSize, out Stack<int> free)) m_freeBlocks[blockSize] = free = new Stack<int>();
            free.Push(block);
        }
    }

    internal static unsafe int memmove_s(void* dest, uint destSize, void* src, uint count)
    {
        if (count > destSize) return 34; // ERANGE
        Buffer.MemoryCopy(src, dest, destSize, count);
        return 0;
    }

    internal static unsafe int strtol(sbyte* text, sbyte** end, int radix)
    {
        sbyte* p = text;
        while (*p == ' ' || *p == '\t' || *p == '\n' || *p == '\r') p++;
        bool negative = *p == '-';
        if (*p == '-' || *p == '+') p++;
        if ((radix == 0 || radix == 16) && *p == '0' && (p[1] == 'x' || p[1] == 'X')) { p += 2; radix = 16; }
        else if (radix == 0) radix = *p == '0' ? 8 : 10;
        long value = 0;
        for (int digit; (digit = char.IsDigit((char)*p) ? *p - '0' : char.IsLetter((char)*p) ? char.ToLower((char)*p) - 'a' + 10 : 99) < radix; p++)
            value = Math.Min(value * radix + digit, (long)int.MaxValue + 1);
        if (end != null) *end = p;
        return (int)Math.Max(Math.Min(negative ? -value : value, int.MaxValue), int.MinValue);
    }

    internal static void _invalid_parameter_noinfo()
    {
        throw new ArgumentException("invalid parameter passed to a C runtime function");
    }

    // the MB_ button flags and the ID answers are those of MessageBoxButtons and DialogResult
    internal static unsafe int MessageBoxA(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType)
    {
        return (int)System.Windows.Forms.MessageBox.Show(new string(lpText), new string(lpCaption), (System.Windows.Forms.MessageBoxButtons)(uType & 15u));
    }
}
