/*
 * Contract for classifying a single Color as skin or not.
 */
using System.Drawing;
using System.Runtime.InteropServices; // MarshalAs, UnmanagedType

public interface skinToneDetector
{
	/// <summary>
	/// Marshals the bool result as a one-byte value across interop.
	/// </summary>
	[return:MarshalAs(UnmanagedType.U1)]
    bool IsPixelSkin(Color color);
}
