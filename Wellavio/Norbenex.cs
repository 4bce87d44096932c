/*
 * Works on a 28-byte native wide-string layout through raw pointers, setting its length and
 * capacity fields, and declares a trace listener that stores a target string.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct NativeWString
{
    private const int LengthOffset = 16;
    private const int CapacityOffset = 20;
    private const int SmallBufferCapacity = 7;

    /// <summary>
    /// The target is first reset to the empty small-buffer state (capacity 7, length 0, first
    /// character zero), then passed with the source, 0 and uint.MaxValue to Module1.eval_a.
    /// </summary>
    public static unsafe void CopyConstruct(NativeWString* target, NativeWString* source)
    {
        *(int*)((byte*)target + CapacityOffset) = SmallBufferCapacity;
        *(int*)((byte*)target + LengthOffset) = 0;
        *(short*)target = 0;
        Module1.eval_a(target, source, 0u, uint.MaxValue);
    }

    public static unsafe void Destroy(NativeWString* value)
    {
        // Capacity 8 or more passes the value's first int to Module1.eval_e, while capacity 7
        // skips it; either way the fields end reset.
        if (8u <= (uint)*(int*)((byte*)value + CapacityOffset))
        {
            Module1.eval_e(*(int*)value);
        }
        *(int*)((byte*)value + CapacityOffset) = SmallBufferCapacity;
        *(int*)((byte*)value + LengthOffset) = 0;
        *(short*)value = 0;
    }
}

internal class TargetTraceListener : TraceListener
{
    public TargetTraceListener(string target)
    {
        this.target = target;
    }

    public TargetTraceListener(string target, string name)
        : base(name)
    {
        this.target = target;
    }
    
    public int State;
    protected string target;
}
