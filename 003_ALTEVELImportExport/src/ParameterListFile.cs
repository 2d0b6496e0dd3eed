using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using ALTEVEL.Data;
using ComDLL.Device.DeviceParameters;

namespace ALTEVEL.ImportExport
{
    /// <summary>
    /// The parameter list file (.plst): &lt;Parameters&gt; with the firmware package version and one
    /// &lt;Parameter PNU=".."&gt;&lt;Index&gt;..&lt;/Index&gt;&lt;Value&gt;..&lt;/Value&gt;&lt;/Parameter&gt; per value.
    /// </summary>
    internal static class ParameterListFile
    {
        private const string Root = "Parameters";
        private const string Parameter = "Parameter";
        private const string Number = "PNU";
        private const string Index = "Index";
        private const string Value = "Value";

        /// <summary>
        /// Writes the values (raw, as the device holds them) to the file.
        /// </summary>
        internal static void Save(string path, string firmwarePackageVersion, IEnumerable<SimpleParameterValue> values)
        {
            var root = new XElement(Root, new XElement("FirmwarePackageVersion", firmwarePackageVersion));
            foreach (SimpleParameterValue value in values)
            {
                root.Add(new XElement(
                    Parameter,
                    new XAttribute(Number, value.ParameterNumber),
                    new XElement(Index, value.Index),
                    new XElement(Value, Text(value))));
            }

            new XDocument(root).Save(path);
        }

        /// <summary>
        /// Gets the raw value as the file and the report write it.
        /// </summary>
        internal static string Text(SimpleParameterValue value)
        {
            return Convert.ToString(value.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the file; the values are held as text. Throws FormatException for a file that is no
        /// parameter list, and the exceptions of XDocument.Load for one that is no XML.
        /// </summary>
        internal static ParameterList Load(string path)
        {
            XElement root = XDocument.Load(path).Root;
            if (root.Name != Root)
            {
                throw new FormatException(path + " is no parameter list");
            }

            var list = new ParameterList();
            foreach (XElement element in root.Elements(Parameter))
            {
                var parameter = DeviceParameterFactory.FromNumber(ushort.Parse((string)element.Attribute(Number), CultureInfo.InvariantCulture));
                list.Add(new SimpleParameterValue(parameter, ushort.Parse((string)element.Element(Index), CultureInfo.InvariantCulture))
                {
                    Value = (string)element.Element(Value) ?? throw new FormatException("Parameter without value in " + path)
                });
            }

            return list;
        }
    }
}
