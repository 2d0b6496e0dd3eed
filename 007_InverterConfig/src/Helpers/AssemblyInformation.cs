using Business.Exceptions;
using InverterConfig.Resources;
using System;
using System.Globalization;
using System.Reflection;

namespace InverterConfig.Helpers
{
    public static class AssemblyInformation
    {
        static string productName;

        public static string ProductName
        {
            get
            {
                // Null means not yet loaded; after the first read the cached value is returned
                // without reflection.
                if (productName == null)
                {
                    productName = typeof(AssemblyInformation).Assembly.GetAttribute<AssemblyProductAttribute>().Product;
                }
                return productName;
            }
        }

        static string companyName;

        public static string CompanyName
        {
            get
            {
                if (companyName == null)
                {
                    companyName = typeof(AssemblyInformation).Assembly.GetAttribute<AssemblyCompanyAttribute>().Company;
                }
                return companyName;
            }
        }

        static string productVersion;

        public static string ProductVersion
        {
            get
            {
                if (productVersion == null)
                {
                    // Returns the full AssemblyFileVersion string, not the assembly's Version
                    // attribute.
                    productVersion = typeof(AssemblyInformation).Assembly.GetAttribute<AssemblyFileVersionAttribute>().Version;
                }
                return productVersion;
            }
        }


        static string productVersionMajor;      // MajorVersion.MinorVersion (e.g. 3.2)

        public static string ProductVersionMajor
        {
            get
            {
                if (productVersionMajor == null)
                {
                    productVersionMajor = typeof(AssemblyInformation).Assembly.GetAttribute<AssemblyFileVersionAttribute>().Version;
                    var split = productVersionMajor.Split('.');
                    productVersionMajor = split[0] + "." + split[1];
                }
                return productVersionMajor;
            }
        }

        static string copyright;

        public static string Copyright
        {
            get
            {
                if (copyright == null)
                {
                    copyright = typeof(AssemblyInformation).Assembly.GetAttribute<AssemblyCopyrightAttribute>().Copyright;
                }
                return copyright;
            }
        }

        /// <summary>
        /// Extension used by every property above. A null assembly throws, and inherited attributes
        /// are not searched because of the false argument.
        /// </summary>
        static T GetAttribute<T>(this Assembly asm)
            where T : System.Attribute
        {
            if (asm == null)
            {
                throw new AssemblyInformationException(Messages.ErrorNullAssemblyMessageText);
            }
            object[] attrs = asm.GetCustomAttributes(typeof(T), false);
            // Both zero matches and duplicates throw. The message includes the count found, the
            // attribute type name and the assembly's full name.
            if (attrs.Length != 1)
            {
                throw new AssemblyInformationException(string.Format(CultureInfo.CurrentCulture, Messages.GetAttributeException, attrs.Length, typeof(T).Name, asm.FullName));
            }
            return (T)attrs[0];
        }
    }
}
