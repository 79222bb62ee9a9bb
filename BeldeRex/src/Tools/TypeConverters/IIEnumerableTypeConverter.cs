using System;
using System.Collections.Generic;

namespace BeldeRex.Tools.TypeConverters
{
    /// <summary>
    /// Defines a predefined converter used by <see cref="StringEx"/>.
    /// The converter converts string to <see cref="IEnumerable{T}"/>.
    /// </summary>
    public interface IIEnumerableTypeConverter<T, TIEnumerable> : ITypeConverter<TIEnumerable>
        where TIEnumerable : IEnumerable<T>
    {
        /// <summary>
        /// ChildType is the element type, and DataConverter handles each single element.
        /// </summary>
        Type ChildType { get; }
        ITypeConverter<T> DataConverter { get; set; }
    }
}
