using System.Runtime.InteropServices;

namespace BeldeRex.Windows.Tools
{
    /// <summary>
    /// Pack 1 with one entry only; PrivilegeCount has to stay 1 to match.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct TOKEN_PRIVILEGES
    {
        //the count of privileges
        public int PrivilegeCount;
        //the privileges object
        public LUID_AND_ATTRIBUTES Privileges;
    }
}
