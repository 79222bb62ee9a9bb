/*
 * Provides the value conversion shared by setting serialisers. Derived classes read and write
 * files, while SetPropertyValue and GetPropertyValue convert between strings and property values.
 * Each call builds StringToT or TToString for the property's type by reflection. Those methods try
 * a registered converter first, then IParsable, then the default conversions.
 */
using BeldeRex.Tools;
using BeldeRex.Tools.TypeConverters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BeldeRex.Settings
{
    public abstract class SettingSerialiserBase
    {
        public SettingSerialiserBase()
        {
            Converters = new List<ITypeConverter>();
        }

        internal IList<ITypeConverter> Converters { get; set; }

        public bool EnableIParsable { get; internal set; }

        public abstract void Load<Tcontainer>(Tcontainer container, string fileName) where Tcontainer : SettingContainerBase<Tcontainer>;

        public abstract void Save<Tcontainer>(Tcontainer container, string fileName) where Tcontainer : SettingContainerBase<Tcontainer>;

        protected void SetPropertyValue<Tcontainer>(Tcontainer container, PropertyInfo property, string value)
            where Tcontainer : SettingContainerBase<Tcontainer>
        {
            // Closing the generic method over the property type lets one code path handle every
            // property type.
            MethodInfo method = GetType().GetMethod(nameof(StringToT), BindingFlags.NonPublic | BindingFlags.Instance)
                .MakeGenericMethod(property.PropertyType);

            property.SetValue(container, method.Invoke(this, new[] { value }));
        }

        protected string GetPropertyValue<Tcontainer>(Tcontainer container, PropertyInfo property)
            where Tcontainer : SettingContainerBase<Tcontainer>
        {
            object value = property.GetValue(container);

            MethodInfo method = GetType().GetMethod(nameof(TToString), BindingFlags.NonPublic | BindingFlags.Instance)
                .MakeGenericMethod(property.PropertyType);

            return (string)method.Invoke(this, new object[] { value });
        }

        protected T StringToT<T>(string value)
        {
            // A registered converter for exactly T wins over every other route.
            ITypeConverter<T> converter = GetConverter<T>();

            if (converter != null)
            {
                return converter.FromString(value);
            }

            // IParsable is used only when EnableIParsable is set, and a value that fails to parse
            // becomes default(T), for example 0 for an int.
            if (IParsableHelper.SupportsIParsable<T>() && EnableIParsable)
            {
                return IParsableHelper.TryParse<T>(value, null, out T parsedValue) ? parsedValue : default;
            }

            // Types that DefaultConverter cannot handle go through Convert.ChangeType, which
            // throws for strings it cannot convert.
            if (!DefaultConverter.CanConvert<T>())
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }

            return DefaultConverter.FromString<T>(value);
        }

        protected string TToString<T>(T value)
        {
            ITypeConverter<T> converter = GetConverter<T>();

            if (converter != null)
            {
                return converter.ToString(value);
            }

            // This branch does not check EnableIParsable, so saving can take the IParsable route
            // even when loading will not.
            if (IParsableHelper.SupportsIParsable<T>())
            {
                return IParsableHelper.ToString<T>(value);
            }

            if (!DefaultConverter.CanConvert<T>())
            {
                return value.ToString();
            }

            return DefaultConverter.ToString(value);
        }

        private ITypeConverter<T> GetConverter<T>()
        {
            // Throws InvalidOperationException if two converters share a DataType. The cast
            // assumes that a converter declaring DataType T implements ITypeConverter of T.
            return (ITypeConverter<T>)Converters.SingleOrDefault(c => c.DataType == typeof(T));
        }
    }
}
