/*
 * Marks an assembly as a plugin by naming its entry class with its full type name. It also carries
 * the names of the plugin types it supports, plus menu and auto-start options. Every constructor
 * chains to the single-string one, which rejects null, empty or whitespace names and starts with
 * an empty supported list.
 */
using System;
using System.Collections.Generic;

namespace BeldeRex.Attributes;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
public sealed class PluginAttribute : Attribute
{
    public PluginAttribute(string entryClass)
    {
        if (string.IsNullOrWhiteSpace(entryClass))
        {
            throw new ArgumentNullException(nameof(entryClass), "Entry class cannot be null");
        }
        this.EntryClass = entryClass;
        this.SupportedPluginTypes = new string[0];
    }

    public PluginAttribute(string entryClass, params string[] supportedPluginTypes)
        : this(entryClass)
    {
        this.SupportedPluginTypes = supportedPluginTypes;
    }
    /// <summary>
    /// If the entry type's FullName is null, it becomes empty and the chained check rejects it;
    /// supported types with no FullName are dropped.
    /// </summary>
    public PluginAttribute(Type entryType, params Type[] supportedPluginTypes)
        : this(entryType.FullName ?? string.Empty)
    {
        List<string> sp = new();

        foreach (var item in supportedPluginTypes)
        {
            if (item.FullName != null)
                sp.Add(item.FullName);
        }

        this.SupportedPluginTypes = sp.ToArray();
    }

    public string EntryClass { get; private set; }
    public string[] SupportedPluginTypes { get; set; }
    public bool AllowAutoStart { get; set; }
    public bool ShowMenuItem { get; set; }
    public string? MenuItemName { get; set; }
    public string? MenuItemImageFile { get; set; }
}
