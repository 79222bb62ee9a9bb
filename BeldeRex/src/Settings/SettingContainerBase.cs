/*
 * Base for a settings class whose public properties are saved and loaded through a serialiser.
 * TSelf names the concrete class, so the serialiser reflects over its properties rather than over
 * this base. Converters passed to the constructor or registered later live on the serialiser, so
 * they apply to every container that shares that serialiser instance. Disposing saves the settings
 * once.
 */
using BeldeRex.Attributes;
using BeldeRex.Tools.TypeConverters;
using System;
using System.IO;

namespace BeldeRex.Settings
{
    public abstract class SettingContainerBase<TSelf> : IDisposable where TSelf : SettingContainerBase<TSelf>
    {
        private readonly SettingSerialiserBase settingSerialiser;

        public SettingContainerBase(string fileName, SettingSerialiserBase serialiser)
        {
            this.settingSerialiser = serialiser;
            this.FileName = fileName;
        }

        public SettingContainerBase(string fileName, SettingSerialiserBase serialiser, bool enableIParsable, params Type[] converterTypes)
            : this(fileName, serialiser)
        {
            serialiser.EnableIParsable = enableIParsable;

            // An enum type is wrapped in an EnumTypeConverter of that enum. Any other type is
            // created only if it is a class implementing ITypeConverter; all other types are
            // ignored.
            foreach (Type t in converterTypes)
            {
                if (t.IsEnum)
                {
                    ActivateConverter(typeof(EnumTypeConverter<>).MakeGenericType(t));
                    continue;
                }

                ActivateConverter(t);
            }
        }

        [IgnoreSetting]
        public string FileName { get; set; }

        public void Load()
        {
            FileInfo fileInfo = new FileInfo(FileName);

            if (!fileInfo.Directory.Exists)
            {
                fileInfo.Directory.Create();
            }

            // The serialiser assigns the full path back to FileName, so after Load a relative name
            // becomes absolute.
            settingSerialiser.Load((TSelf)this, fileInfo.FullName);
        }

        public void Save()
        {
            // Unlike Load, this neither creates the directory nor resolves the path.
            settingSerialiser.Save((TSelf)this, FileName);
        }

        /// <summary>
        /// A converter replaces one registered before for its data type, because the lookup uses
        /// SingleOrDefault and throws on duplicates.
        /// </summary>
        protected Tconverter RegisterConverter<Tconverter>(bool strict = true)
            where Tconverter : ITypeConverter, new()
        {
            Tconverter converter = new Tconverter() { Strict = strict };
            RegisterConverter(converter);
            return converter;
        }

        protected EnumTypeConverter<Tenum> RegisterEnumConverter<Tenum>()
            where Tenum : struct, Enum
        {
            EnumTypeConverter<Tenum> converter = new EnumTypeConverter<Tenum>();
            RegisterConverter(converter);
            return converter;
        }

        private void RegisterConverter<Tconverter>(Tconverter converter)
            where Tconverter : ITypeConverter
        {
            // When no converter matches, SingleOrDefault gives null and nothing is removed; the
            // new converter is then added at the end.
            settingSerialiser.Converters.Remove(settingSerialiser.Converters.SingleOrDefault(c => c.DataType == converter.DataType));
            settingSerialiser.Converters.Add(converter);
        }

        private void ActivateConverter(Type type)
        {
            if (typeof(ITypeConverter).IsAssignableFrom(type) && type.IsClass)
            {
                // Activator needs a public parameterless constructor on the converter type.
                RegisterConverter((ITypeConverter)Activator.CreateInstance(type));
            }
        }

        #region IDisposable Support

        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose do nothing, so the file is written at most once;
            // with disposing false, nothing is saved.
            if (!disposedValue)
            {
                if (disposing)
                {
                    Save();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Support
    }
}
