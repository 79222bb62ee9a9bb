/*
 * Marks an assembly as a database tool plugin, recording the server kinds it needs and an assembly
 * name for external matching.
 */
using System;
using System.Reflection;

namespace BeldeRex.QuickSQL.Shared.Plugins
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class DatabaseToolPluginAttribute : Attribute
    {
        public DatabaseToolPluginAttribute(ToolServerRequirement serverRequired = ToolServerRequirement.None)
        {
            ToolServerRequirement = serverRequired;
        }

        public ToolServerRequirement ToolServerRequirement { get; private set; }
        public string? ExternalAssemblyName { get; set; }

        public bool IsValidExternal(Assembly assembly)
        {
            // Requires the External flag and an exact, case-sensitive match of the assembly's
            // simple name.
            return ToolServerRequirement.HasFlag(ToolServerRequirement.External) && assembly.GetName().Name == ExternalAssemblyName;
        }
    }
}
