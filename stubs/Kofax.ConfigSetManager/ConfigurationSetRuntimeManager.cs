// Stand-in for the Kofax Configuration Set Manager (Kofax.ConfigSetManager), which no package registry serves:
// only the members that FoxProject.14 calls. A configuration set is kept as a plain XML file,
// <configSetPath>/<activeConfigSet>.xml: groups of objects (name and index), each with properties
// that have a value and a default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Kofax.ConfigSetManager
{
    public class ConfigurationSetRuntimeManager
    {
        private static ConfigurationSetRuntimeManager instance;

        private string file;
        private XElement settings;

        public static ConfigurationSetRuntimeManager GetInstance()
        {
            return instance ?? (instance = new ConfigurationSetRuntimeManager());
        }

        public static void RemoveInstances()
        {
            instance = null;
        }

        public void Load(string product, string configSetPath, string activeConfigSet)
        {
            file = Path.Combine(configSetPath, activeConfigSet + ".xml");
            settings = File.Exists(file) ? XElement.Load(file) : new XElement("ConfigurationSet", new XAttribute("Product", product));
        }

        public void SetSettingDefault(string group, string objectName, string propertyName, int index, string value)
        {
            property(group, objectName, propertyName, index).SetAttributeValue("Default", value);
        }

        public void SetSettingValue(string group, string objectName, string propertyName, int index, string value)
        {
            property(group, objectName, propertyName, index).SetAttributeValue("Value", value);
        }

        public void Save()
        {
            loaded().Save(file);
        }

        public void RenameObject(string group, string oldName, string newName)
        {
            foreach (XElement item in named(child(loaded(), "Group", group).Elements("Object"), oldName))
            {
                item.SetAttributeValue("Name", newName);
            }
        }

        public void RenameProperty(string group, string oldName, string newName)
        {
            foreach (XElement item in named(child(loaded(), "Group", group).Elements("Object").Elements("Property"), oldName))
            {
                item.SetAttributeValue("Name", newName);
            }
        }

        public void DeleteObject(string group, string objectName, int index)
        {
            named(child(loaded(), "Group", group).Elements("Object"), objectName).Where(item => (int)item.Attribute("Index") == index).Remove();
        }

        private XElement loaded()
        {
            return settings ?? throw new InvalidOperationException("No configuration set is loaded.");
        }

        private XElement property(string group, string objectName, string propertyName, int index)
        {
            XElement groupElement = child(loaded(), "Group", group);
            XElement objectElement = named(groupElement.Elements("Object"), objectName).FirstOrDefault(item => (int)item.Attribute("Index") == index);
            if (objectElement == null)
            {
                objectElement = new XElement("Object", new XAttribute("Name", objectName), new XAttribute("Index", index));
                groupElement.Add(objectElement);
            }
            return child(objectElement, "Property", propertyName);
        }

        private static XElement child(XElement parent, string kind, string name)
        {
            XElement element = named(parent.Elements(kind), name).FirstOrDefault();
            if (element == null)
            {
                element = new XElement(kind, new XAttribute("Name", name));
                parent.Add(element);
            }
            return element;
        }

        private static IEnumerable<XElement> named(IEnumerable<XElement> elements, string name)
        {
            return elements.Where(item => (string)item.Attribute("Name") == name);
        }
    }
}
