using System.Reflection;

namespace ALTEVEL.Data
{
    /// <summary>
    /// Product and company name, read from the attributes of the program's entry assembly.
    /// </summary>
    public static class AssemblyInformation
    {
        /// <summary>
        /// Gets the product name of the entry assembly.
        /// </summary>
        public static string ProductName
        {
            get
            {
                return Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyProductAttribute>().Product;
            }
        }

        /// <summary>
        /// Gets the company name of the entry assembly.
        /// </summary>
        public static string CompanyName
        {
            get
            {
                return Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyCompanyAttribute>().Company;
            }
        }
    }
}
