/*
 * Stores a settings container as text, one line per public property in the form
 * Name;TypeFullName;Value. Save writes every property not marked IgnoreSetting. Load reads the
 * lines back, matches the first field to a property name, and converts the third field through the
 * base class.
 */
using BeldeRex.Attributes;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace BeldeRex.Settings
{
    public sealed class CsvSettingSerialiser : SettingSerialiserBase
    {
        private const char Delimiter = ';';

        public override void Load<Tcontainer>(Tcontainer container, string name)
        {
            // The name is stored on the container before the file check, so a missing file still
            // sets FileName and leaves every other property unchanged.
            container.FileName = name;

            PropertyInfo[] propertyInfos = typeof(Tcontainer).GetProperties();

            if (File.Exists(container.FileName))
            {
                using var fileReader = File.OpenText(container.FileName);

                while (!fileReader.EndOfStream)
                {
                    // Splitting into at most three parts keeps any ';' inside the value, so
                    // "Title;System.String;a;b" still restores "a;b". A line with fewer than three
                    // parts makes fields[2] throw.
                    string[] fields = fileReader.ReadLine().Split(new[] { Delimiter }, 3);

                    // Lines that name no public property are skipped. The type field is not used,
                    // and IgnoreSetting is not checked here, so a line for an ignored property is
                    // still applied.
                    PropertyInfo property = propertyInfos.FirstOrDefault(x => x.Name == fields[0]);

                    if (property != default)
                    {
                        SetPropertyValue(container, property, fields[2]);
                    }
                }
            }
        }

        public override void Save<Tcontainer>(Tcontainer container, string name)
        {
            PropertyInfo[] propertyInfos = typeof(Tcontainer).GetProperties();
            StringBuilder sb = new StringBuilder();

            container.FileName = name;

            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                // FileName carries IgnoreSetting, so the path itself is never written.
                if (propertyInfo.GetCustomAttribute<IgnoreSettingAttribute>(true) == null)
                {
                    string propertyTypeName = propertyInfo.PropertyType.FullName;
                    string value = GetPropertyValue(container, propertyInfo);

                    sb.AppendLine(string.Join(Delimiter.ToString(), new string[] { propertyInfo.Name, propertyTypeName, value }));
                }
            }

            using StreamWriter writer = new StreamWriter(container.FileName);
            // The StreamWriter replaces any existing contents of the file.
            writer.Write(sb.ToString());
        }
    }
}
