/*
 * Bit flags naming the servers a tool requires; None is zero.
 */
using System;

namespace BeldeRex.QuickSQL.Shared.Plugins;

[Flags]
public enum ToolServerRequirement
{
    None,
    SQLServer = 2,
    External = 8
}
