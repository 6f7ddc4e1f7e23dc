// Stand-in for the CAD host SDK: EC schemas, classes, properties and instances.
//
// A schema file (<name>.<MM>.<mm>.ecschema.xml) is read by SearchPathSchemaFileLocater:
//   <ECSchema name="Civil" version="01.01">
//     <ECClass name="LineString">
//       <ECProperty name="SyncId" type="string"/>        type: string | boolean | geometry
//     </ECClass>
//     <ECRelationshipClass name="EntityInRepository">
//       <Source><Class name="LineString"/>...</Source>
//       <Target><Class name="SourceRepository"/></Target>
//     </ECRelationshipClass>
//   </ECSchema>
//
// An instance is written as XML (ECInstanceXml, used by ECInstanceXmlStreamWriter and by the drawing file):
//   <Instance schema="Civil.01.01" class="LineString" id="...">
//     <Property name="SyncId">...</Property>
//     <Property name="Geometry"><!-- GeometryXml.Write, extended data included --></Property>
//   </Instance>
//   <Relationship schema="Civil.01.01" class="EntityInRepository" id="..." source="<id>" target="<id>"/>
// Properties without a value are left out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;

namespace Bentley.ECObjects
{
    public static class ECObjects
    {
        internal static readonly List<IECSchemaLocater> Locaters = new List<IECSchemaLocater>();

        public static void AddSchemaLocater(IECSchemaLocater locater)
        {
            if (!Locaters.Contains(locater))
                Locaters.Add(locater);
        }

        public static void RemoveSchemaLocater(IECSchemaLocater locater)
        {
            Locaters.Remove(locater);
        }
    }
}

namespace Bentley.ECObjects.Schema
{
    public enum RelationshipEndpoint { Source, Target }

    public enum SchemaMatchType { Identical }

    public interface IECSchemaLocater
    {
        IECSchema LocateSchema(string name, int major, int minor, SchemaMatchType match, object parent, object context);
    }

    public interface IECProperty
    {
    }

    public interface IECClass
    {
        string Name { get; }
        IECProperty this[string propertyName] { get; }
        IECInstance CreateInstance();
    }

    public interface IECRelationshipConstraint
    {
        bool ContainsClass(IECClass cls);
    }

    public interface IECRelationshipClass : IECClass
    {
        IECRelationshipConstraint Source { get; }
        IECRelationshipConstraint Target { get; }
    }

    public interface IECSchema
    {
        IECClass this[string className] { get; }
        IECRelationshipClass[] GetRelationshipClasses(IECClass cls, RelationshipEndpoint end, object a, object b);
    }

    internal sealed class ECSchema : IECSchema
    {
        internal string Name;
        internal int Major, Minor;
        internal readonly List<ECClass> Classes = new List<ECClass>();

        internal string FullName => string.Format(CultureInfo.InvariantCulture, "{0}.{1:00}.{2:00}", Name, Major, Minor);

        public IECClass this[string className] => Classes.FirstOrDefault(c => c.Name == className);

        public IECRelationshipClass[] GetRelationshipClasses(IECClass cls, RelationshipEndpoint end, object a, object b)
        {
            return Classes.OfType<ECRelationshipClass>()
                .Where(r => (end == RelationshipEndpoint.Source ? r.Source : r.Target).ContainsClass(cls))
                .ToArray<IECRelationshipClass>();
        }

        // Reads a schema file in the layout described at the top of this file.
        internal static ECSchema Load(string path)
        {
            XElement root = XDocument.Load(path).Root;
            string[] version = ((string)root.Attribute("version")).Split('.');
            var schema = new ECSchema
            {
                Name = (string)root.Attribute("name"),
                Major = int.Parse(version[0], CultureInfo.InvariantCulture),
                Minor = int.Parse(version[1], CultureInfo.InvariantCulture)
            };
            foreach (XElement e in root.Elements("ECClass"))
            {
                var cls = new ECClass(schema, (string)e.Attribute("name"));
                foreach (XElement p in e.Elements("ECProperty"))
                    cls.Properties.Add(new ECProperty((string)p.Attribute("name"), (string)p.Attribute("type")));
                schema.Classes.Add(cls);
            }
            foreach (XElement e in root.Elements("ECRelationshipClass"))
                schema.Classes.Add(new ECRelationshipClass(schema, (string)e.Attribute("name")));
            foreach (XElement e in root.Elements("ECRelationshipClass"))
            {
                var rel = (ECRelationshipClass)schema[(string)e.Attribute("name")];
                foreach (XElement c in e.Element("Source").Elements("Class"))
                    rel.SourceConstraint.Classes.Add((ECClass)schema[(string)c.Attribute("name")]);
                foreach (XElement c in e.Element("Target").Elements("Class"))
                    rel.TargetConstraint.Classes.Add((ECClass)schema[(string)c.Attribute("name")]);
            }
            return schema;
        }
    }

    internal sealed class ECProperty : IECProperty
    {
        internal readonly string Name;
        internal readonly string TypeName;

        internal ECProperty(string name, string typeName)
        {
            Name = name;
            TypeName = typeName;
        }
    }

    internal class ECClass : IECClass
    {
        internal readonly ECSchema Schema;
        internal readonly List<ECProperty> Properties = new List<ECProperty>();

        internal ECClass(ECSchema schema, string name)
        {
            Schema = schema;
            Name = name;
        }

        public string Name { get; }

        public IECProperty this[string propertyName] => Properties.FirstOrDefault(p => p.Name == propertyName);

        public virtual IECInstance CreateInstance() => new ECInstance(this);

        // Classes are the same when schema and name agree: each lookup of a schema file gives new objects.
        internal bool SameAs(IECClass other)
        {
            var cls = other as ECClass;
            return cls != null && cls.Name == Name && cls.Schema.FullName == Schema.FullName;
        }
    }

    internal sealed class ECRelationshipConstraint : IECRelationshipConstraint
    {
        internal readonly List<ECClass> Classes = new List<ECClass>();

        public bool ContainsClass(IECClass cls) => Classes.Any(c => c.SameAs(cls));
    }

    internal sealed class ECRelationshipClass : ECClass, IECRelationshipClass
    {
        internal readonly ECRelationshipConstraint SourceConstraint = new ECRelationshipConstraint();
        internal readonly ECRelationshipConstraint TargetConstraint = new ECRelationshipConstraint();

        internal ECRelationshipClass(ECSchema schema, string name) : base(schema, name) { }

        public IECRelationshipConstraint Source => SourceConstraint;
        public IECRelationshipConstraint Target => TargetConstraint;

        public override IECInstance CreateInstance() => new ECRelationshipInstance(this);
    }
}

namespace Bentley.ECObjects.XML
{
    public class SearchPathSchemaFileLocater : IECSchemaLocater
    {
        private readonly string searchPath_;

        public SearchPathSchemaFileLocater(string searchPath)
        {
            searchPath_ = searchPath;
        }

        // Looks for <searchPath>/<name>.<MM>.<mm>.ecschema.xml; null when there is none or its
        // name or version differ.
        public IECSchema LocateSchema(string name, int major, int minor, SchemaMatchType match, object parent, object context)
        {
            string file = Path.Combine(searchPath_, string.Format(CultureInfo.InvariantCulture, "{0}.{1:00}.{2:00}.ecschema.xml", name, major, minor));
            if (!File.Exists(file))
                return null;
            ECSchema schema = ECSchema.Load(file);
            if (schema.Name != name || schema.Major != major || schema.Minor != minor)
                return null;
            return schema;
        }
    }

    // Writes instances as XML (layout at the top of this file) inside one <ECInstances> element.
    public class ECInstanceXmlStreamWriter : IDisposable
    {
        private XmlWriter writer_;

        public ECInstanceXmlStreamWriter(Stream stream)
        {
            writer_ = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, CloseOutput = false, Encoding = new System.Text.UTF8Encoding(false) });
            writer_.WriteStartElement("ECInstances");
        }

        public void Serialize(IECInstance instance)
        {
            ECInstanceXml.Write(instance).WriteTo(writer_);
        }

        public void Close()
        {
            if (writer_ == null)
                return;
            writer_.WriteEndElement();
            writer_.Close();
            writer_ = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}

namespace Bentley.ECObjects.Instance
{
    public interface IECPropertyValue
    {
        string StringValue { get; set; }
        object NativeValue { get; set; }
    }

    public interface IECGeometryValue : IECPropertyValue
    {
        IGeometry GeometryValue { get; set; }
    }

    public interface IECInstance
    {
        string InstanceId { get; set; }
        IECClass ClassDefinition { get; }
        IECPropertyValue this[string propertyName] { get; }
    }

    public interface IECRelationshipInstance : IECInstance
    {
        IECInstance Source { get; set; }
        IECInstance Target { get; set; }
    }

    internal class ECPropertyValue : IECPropertyValue
    {
        internal readonly ECProperty Property;

        internal ECPropertyValue(ECProperty property)
        {
            Property = property;
        }

        public object NativeValue { get; set; }

        public string StringValue
        {
            get { return NativeValue == null ? null : ECInstanceXml.Format(NativeValue); }
            set { NativeValue = value == null ? null : ECInstanceXml.Parse(Property.TypeName, value); }
        }
    }

    internal sealed class ECGeometryValue : ECPropertyValue, IECGeometryValue
    {
        internal ECGeometryValue(ECProperty property) : base(property) { }

        public IGeometry GeometryValue
        {
            get { return NativeValue as IGeometry; }
            set { NativeValue = value; }
        }
    }

    // An instance of an EC class; as read from a drawing it also gives the element drawn for it.
    internal class ECInstance : IECInstance, Bentley.DgnPlatformNET.DgnEC.DgnECInstance, Bentley.DgnPlatformNET.DgnEC.DgnECDInstance
    {
        internal readonly ECClass Class;
        internal readonly List<ECPropertyValue> Values = new List<ECPropertyValue>();

        internal ECInstance(ECClass cls)
        {
            Class = cls;
            foreach (ECProperty p in cls.Properties)
                Values.Add(p.TypeName == "geometry" ? new ECGeometryValue(p) : new ECPropertyValue(p));
        }

        public string InstanceId { get; set; }

        public IECClass ClassDefinition => Class;

        public IECPropertyValue this[string propertyName] => Values.FirstOrDefault(v => v.Property.Name == propertyName);

        public Bentley.DgnPlatformNET.Elements.Element Element { get; internal set; }

        public Bentley.DgnPlatformNET.Elements.Element GetElement() => Element;
    }

    internal sealed class ECRelationshipInstance : ECInstance, IECRelationshipInstance
    {
        internal ECRelationshipInstance(ECRelationshipClass cls) : base(cls) { }

        public IECInstance Source { get; set; }
        public IECInstance Target { get; set; }
    }

    // Instance <-> XML, in the layout described at the top of this file.
    internal static class ECInstanceXml
    {
        internal static XElement Write(IECInstance instance)
        {
            var inst = (ECInstance)instance;
            var rel = instance as IECRelationshipInstance;
            var e = new XElement(rel != null ? "Relationship" : "Instance",
                new XAttribute("schema", inst.Class.Schema.FullName),
                new XAttribute("class", inst.Class.Name),
                new XAttribute("id", inst.InstanceId ?? ""));
            if (rel != null)
            {
                e.Add(new XAttribute("source", rel.Source?.InstanceId ?? ""));
                e.Add(new XAttribute("target", rel.Target?.InstanceId ?? ""));
            }
            foreach (ECPropertyValue v in inst.Values)
            {
                if (v.NativeValue == null)
                    continue;
                var p = new XElement("Property", new XAttribute("name", v.Property.Name));
                var g = v.NativeValue as IGeometry;
                if (g != null)
                    p.Add(GeometryXml.Write(g));
                else
                    p.Value = Format(v.NativeValue);
                e.Add(p);
            }
            return e;
        }

        // Reads an <Instance> (with its class from the schema) or a <Relationship> whose ends are
        // looked up by id; null when the class or an end is unknown.
        internal static ECInstance Read(XElement e, ECSchema schema, Func<string, IECInstance> findInstance)
        {
            var cls = schema[(string)e.Attribute("class")] as ECClass;
            if (cls == null)
                return null;
            var inst = (ECInstance)cls.CreateInstance();
            inst.InstanceId = (string)e.Attribute("id");
            var rel = inst as ECRelationshipInstance;
            if (rel != null)
            {
                rel.Source = findInstance((string)e.Attribute("source"));
                rel.Target = findInstance((string)e.Attribute("target"));
                if (rel.Source == null || rel.Target == null)
                    return null;
            }
            foreach (XElement p in e.Elements("Property"))
            {
                var v = (ECPropertyValue)inst[(string)p.Attribute("name")];
                if (v == null)
                    continue;
                if (v is ECGeometryValue)
                    v.NativeValue = GeometryXml.Read(p.Elements().First());
                else
                    v.StringValue = p.Value;
            }
            return inst;
        }

        internal static string Format(object value)
        {
            switch (value)
            {
                case string s: return s;
                case bool b: return XmlConvert.ToString(b);
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        internal static object Parse(string typeName, string text)
        {
            switch (typeName)
            {
                case "boolean": return bool.Parse(text);
                default: return text;
            }
        }
    }
}

namespace Bentley.ECObjects.DgnInstance
{
    internal static class NamespaceAnchor { }
}

namespace Bentley.ECObjects.Utils
{
    internal static class NamespaceAnchor { }
}
