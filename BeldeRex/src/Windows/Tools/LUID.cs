using System.Runtime.InteropServices;
namespace BeldeRex.Windows.Tools
{
    /// <summary>
    /// Represents an 64 bit unique identifier (LUID) 
    /// </summary>
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    struct LUID
    {
        //the lower 32 bits of the identifier
        public int LowPart;
        //the upper 32 bits of the identifier
        public int HighPart;
    }
}
