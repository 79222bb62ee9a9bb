/*
 * Class-level metadata for a server profile; UseUsername and UsePassword default to true, while
 * the other settings stay null unless set.
 */
using System;

namespace BeldeRex.QuickSQL.Shared.ServerProfiles
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ServerProfileAttribute : Attribute
    {
        public string FileName { get; set; }
        public string Name { get; set; }
        public string[] ExcludeProperties { get; set; }
        public bool UseUsername { get; set; } = true;
        public bool UsePassword { get; set; } = true;
        public string DatabaseFileFilter { get; set; }
        public string DbDriverUrl { get; set; }
    }
}
