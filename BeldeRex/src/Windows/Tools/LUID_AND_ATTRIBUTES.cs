using System.Runtime.InteropServices;
namespace BeldeRex.Windows.Tools
{
    /// <summary>
    /// Contains a locally unique identifier (LUID) and attributes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,Pack = 1)]
    internal struct LUID_AND_ATTRIBUTES
    {
        //the luid
        public LUID Luid;
        //the attributes
        public int Attributes;
    }
}
