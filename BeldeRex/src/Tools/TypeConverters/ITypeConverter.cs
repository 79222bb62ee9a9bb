using System;

namespace BeldeRex.Tools.TypeConverters
{
    /// <summary>
    /// defines a predefined converter used by <see cref="StringEx"/>.
    /// </summary>
    public interface ITypeConverter
    {
        /// <summary>
        /// Every converter exposes its target type and a Strict switch.
        /// </summary>
        Type DataType { get; }
        bool Strict { get; set; }
    }

    /// <inheritdoc/>
    public interface ITypeConverter<T> : ITypeConverter
    {
        T FromString(string value);
        string ToString(T value);
    }
}
