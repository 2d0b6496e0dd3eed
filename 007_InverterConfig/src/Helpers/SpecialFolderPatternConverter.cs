/*
 * A log4net pattern converter that writes a per-user local application data folder path into the
 * log pattern. It tries four sources in turn, each in its own try block with exceptions swallowed,
 * and each success overwrites the earlier result, so the last source that succeeds wins: the
 * LocalApplicationData special folder, the LocalAppData environment variable, the Shell Folders
 * registry value, and LocalApplicationData combined with company and product read from assembly
 * attributes. If every attempt fails, an empty string is written.
 */
namespace InverterConfig.Helpers
{
    using log4net.Util;
    using Microsoft.Win32;
    using System;
    using System.IO;
    using System.Reflection;

    public class SpecialFolderPatternConverter : PatternConverter
    {
        protected override void Convert(TextWriter writer, object state)
        {
            string company = string.Empty;
            string product = string.Empty;
            string specialFolder = string.Empty;
            try
            {
                specialFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AssemblyInformation.CompanyName, AssemblyInformation.ProductName);
            }
            catch {}

            try
            {
                // An unset variable yields null, Path.Combine then throws ArgumentNullException,
                // and the earlier value stays.
                specialFolder = Path.Combine(Environment.GetEnvironmentVariable("LocalAppData"), AssemblyInformation.CompanyName, AssemblyInformation.ProductName);
            }
            catch { }

            RegistryKey currentKey = Registry.CurrentUser;
            try
            {
                RegistryKey key = currentKey.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders");
                // OpenSubKey returns null for a missing key, and a missing value also gives null;
                // either dereference throws and is caught below.
                var localAppData = key.GetValue("Local Appdata");
                specialFolder = Path.Combine(localAppData.ToString(), AssemblyInformation.CompanyName, AssemblyInformation.ProductName);
            }
            catch { }

            try
            {
                // Only the first attribute of each kind is used; when none is found that name
                // stays empty and Path.Combine skips it.
                object[] attributes = typeof(AssemblyInformation).Assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes != null && attributes.Length > 0)
                {
                    AssemblyCompanyAttribute aca = attributes[0] as AssemblyCompanyAttribute;
                    if (aca != null)
                    {
                        company = aca.Company;
                    }
                }

                attributes = typeof(AssemblyInformation).Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes != null && attributes.Length > 0)
                {
                    AssemblyProductAttribute aca = attributes[0] as AssemblyProductAttribute;
                    if (aca != null)
                    {
                        product = aca.Product;
                    }
                }
                specialFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), company, product);
            }
            catch {}

            writer.Write(specialFolder);
        }
    }
}
