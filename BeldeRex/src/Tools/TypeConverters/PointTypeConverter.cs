using System.Drawing;

namespace BeldeRex.Tools.TypeConverters;


/// <summary>
/// Represents the <see cref="ITypeConverter{T}"/> for <see cref="System.Drawing.Point"/> values
/// </summary>
public class PointTypeConverter : ITypeConverter<Point>
{
    /// <summary>
    /// Represents the underlying <see cref="Type"/> of the <see cref="PointTypeConverter"/>
    /// </summary>
    public Type DataType => typeof(Point);

    /// <summary>
    /// Gets or sets the strict mode of the <see cref="PointTypeConverter"/>
    /// </summary>
    /// <remarks>
    /// If strict is true, exceptions will be thrown if invalid data is attempted to be converted
    /// </remarks>
    public bool Strict { get; set; } = true;


    /// <inheritdoc/>
    public Point FromString(string value) => BeldeRex.Linq.StringTools.ConvertStringToPoint(value, Strict);

    /// <inheritdoc/>
    public string ToString(Point value) => value.ToString();
}
