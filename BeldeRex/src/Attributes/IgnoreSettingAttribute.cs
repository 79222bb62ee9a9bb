using System;

namespace BeldeRex.Attributes;

/// <summary>
/// Applies once per property, and only to properties; a property carrying it is left out of saved
/// settings.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public sealed class IgnoreSettingAttribute : Attribute
{
    /// <summary>
    /// Description: Initializes a new instance of the
    /// <see cref="IgnoreSettingAttribute"/> class.
    /// </summary>
    public IgnoreSettingAttribute()
        : base()
    { }
}
