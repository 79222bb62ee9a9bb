/*
 * Stores a settings container as XML under a belderex root. A settings element holds the
 * container's type name, the name and version of the assembly that wrote it, and one setting
 * element per saved property. Load first checks that the stored container type matches and that
 * the file was not written by a newer version than the one running. It then assigns each setting's
 * text to the property of the same name. Save rebuilds the whole document from the container and
 * writes it to the file.
 */
using BeldeRex.Attributes;
using BeldeRex.Data.Xml;
using BeldeRex.Tools;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace BeldeRex.Settings
{
    public sealed class XmlSettingSerialiser : SettingSerialiserBase
    {
        private readonly AssemblyInfo assemblyInfo;

        public XmlSettingSerialiser(AssemblyInfo assemblyInfo)
        {
            this.assemblyInfo = assemblyInfo;
        }

        private const string BaseXPath = "belderex/settings";

        public override void Load<Tcontainer>(Tcontainer container, string fileName)
        {
            Type type = typeof(Tcontainer);

            PropertyInfo[] propertyInfos = type.GetProperties();

            container.FileName = fileName;

            if (File.Exists(fileName))
            {
                XmlProcessor processor = new XmlProcessor(fileName);

                string containerType = processor.GetSingleNodeFromPath($"{BaseXPath}/container").Attributes["type"].InnerText;

                // The comparison uses the full type name, so renaming or moving the container
                // class makes older files throw IncorrectContainerType.
                if (type.FullName != containerType)
                {
                    throw new IncompatibleContainerException(IncompatibleContainerReason.IncorrectContainerType);
                }

                Version assemblyVersion = new Version(processor.GetSingleNodeFromPath($"{BaseXPath}/assembly").Attributes["version"].InnerText);

                if (this.assemblyInfo.AssemblyVersion < assemblyVersion)
                {
                    throw new IncompatibleContainerException(IncompatibleContainerReason.OldApplicationVersion);
                }

                XmlNodeList settings = processor.GetNodesFromPath($"{BaseXPath}/setting");

                foreach (XmlNode setting in settings)
                {
                    string propertyName = setting.Attributes["name"].InnerText;
                    string propertyValue = setting.InnerText;

                    // Settings with no matching property are skipped. As in the CSV loader, the
                    // type and nullable attributes are not read and IgnoreSetting is not checked.
                    PropertyInfo propertyInfo = propertyInfos.FirstOrDefault(p => p.Name == propertyName);

                    if (propertyInfo != default)
                    {
                        SetPropertyValue(container, propertyInfo, propertyValue);
                    }
                }
            }
        }

        public override void Save<Tcontainer>(Tcontainer container, string fileName)
        {
            Type type = typeof(Tcontainer);

            PropertyInfo[] propertyInfos = type.GetProperties();

            XmlCreator creator = new XmlCreator("belderex");

            XmlNode settingsNode = creator.CreateAndAppendNode("settings");

            XmlNode containerNode = creator.CreateNode("container");
            creator.AppendAttribute(containerNode, "type", type.FullName);
            settingsNode.AppendChild(containerNode);

            XmlNode assemblyNode = creator.CreateNode("assembly");
            creator.AppendAttribute(assemblyNode, "version", this.assemblyInfo.AssemblyVersion.ToString());
            creator.AppendAttribute(assemblyNode, "name", this.assemblyInfo.AssemblyName.Name);
            settingsNode.AppendChild(assemblyNode);

            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                if (propertyInfo.GetCustomAttribute<IgnoreSettingAttribute>(true) == null)
                {
                    string value = GetPropertyValue(container, propertyInfo);

                    // A null string skips the property entirely, so on the next Load it keeps
                    // whatever value the container already holds.
                    if (value != null)
                    {
                        XmlNode settingNode = creator.CreateNode("setting");
                        creator.AppendAttribute(settingNode, "name", propertyInfo.Name);

                        Type underlyingType = Reflection.GetOriginalType(propertyInfo.PropertyType, out bool isNullable);

                        // The nullable attribute is added only when Reflection.GetOriginalType
                        // reports a nullable type; the type attribute is written either way.
                        if (isNullable)
                        {
                            creator.AppendAttribute(settingNode, "type", underlyingType.FullName);
                            creator.AppendAttribute(settingNode, "nullable", isNullable.ToString());
                        }
                        else
                        {
                            creator.AppendAttribute(settingNode, "type", underlyingType.FullName);
                        }

                        settingNode.InnerText = value;
                        settingsNode.AppendChild(settingNode);
                    }
                }
            }

            creator.SaveToFile(fileName);
        }
    }
}
