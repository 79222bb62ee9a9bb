/*
 * Holds one update offer that Lite.GetAppUpdateAsync parses from the server reply.
 */
using System;

namespace BeldeRex.QuickSQL.Engine.JalnoTra
{
    internal class AppUpdate
    {
        public Version Version { get; set; }

        public string Download { get; set; }

        public string Md5 { get; set; }

        public DateTime Update { get; set; }
    }
}
