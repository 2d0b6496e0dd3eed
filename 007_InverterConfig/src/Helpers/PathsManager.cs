using System;
using System.IO;

namespace InverterConfig.Helpers
{
    /// <summary>
    /// Contains methods for managing exported/imported files paths.
    /// </summary>
    public static class PathsManager
    {
        /// <summary>
        /// Gets the self test report file folder.
        /// </summary>
        /// <returns>The last directory used, if it exists. Otherwise the default path.</returns>
        public static string GetSelfTestReportFileDirectory()
        {
            // The Desktop is used when no saved folder exists; it is not created here because it
            // normally already exists.
            String defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            return GetLastPathFileDirectory(Properties.Settings.Default.DefaultSelfTestReportLocation, defaultPath);
        }

        /// <summary>
        /// Sets the self test report file directory.
        /// </summary>
        /// <param name="newDirectory">New directory.</param>
        public static void SetSelfTestReportFileDirectory(string newDirectory)
        {
            // Null or empty input leaves the saved setting unchanged.
            if (string.IsNullOrEmpty(newDirectory))
            {
                return;
            }

            // Folders that do not exist are ignored silently, so the setting always names a folder
            // that existed when it was saved.
            if (Directory.Exists(newDirectory))
            {
                Properties.Settings.Default.DefaultSelfTestReportLocation = newDirectory;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Gets the activation file initial folder.
        /// </summary>
        /// <returns>The default path.</returns>
        public static string GetActivationFileDirectory()
		{
			String defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			return GetLastPathFileDirectory(Properties.Settings.Default.DefaultActivationFileLocation, defaultPath);
		}

        /// <summary>
        /// Sets the activation file path directory.
        /// </summary>
        /// <param name="newDirectory">New directory.</param>
        public static void SetActivationFileDirectory(string newDirectory)
        {
            if (string.IsNullOrEmpty(newDirectory))
            {
                return;
            }

            if (Directory.Exists(newDirectory))
            {
                Properties.Settings.Default.DefaultActivationFileLocation = newDirectory;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Gets the import parameters file folder.
        /// </summary>
        /// <returns>The default path.</returns>
        public static string GetImportParametersFileDirectory()
        {
            // Falls back to the per-user local application data folder, combined with company and
            // product names.
            var defaultPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AssemblyInformation.CompanyName, AssemblyInformation.ProductName);
            return GetLastPathFileDirectory(Properties.Settings.Default.DefaultImportParameterFileLocation, defaultPath);
        }

        /// <summary>
        /// Sets the import parameters file directory.
        /// </summary>
        /// <param name="newDirectoryPath">The new directory path.</param>
        public static void SetImportParametersFileDirectory(string newDirectoryPath)
        {
            if (String.IsNullOrEmpty(newDirectoryPath))
            {
                return;
            }

            if (Directory.Exists(newDirectoryPath))
            {
                Properties.Settings.Default.DefaultImportParameterFileLocation = newDirectoryPath;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Gets the parameter export path.
        /// </summary>
        /// <returns>The last path used to export parameters, if it exists. Otherwise the default path.</returns>
        public static string GetParameterExportPath()
        {
            var defaultPath = Path.Combine(
                                           Environment.GetFolderPath(Environment.SpecialFolder.Personal), 
                                           AssemblyInformation.ProductName);
            // A saved path is used only while it still exists; otherwise the default is returned
            // and created.
            return GetLastPathFileDirectory(Properties.Settings.Default.ExportParameterPath, defaultPath);
        }

        /// <summary>
        /// Gets the errors export path.
        /// </summary>
        /// <returns>The default export path.</returns>
        public static string GetErrorsExportPath()
        {
            var defaultPath = Path.Combine(
                                           Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                                           AssemblyInformation.CompanyName, 
                                           AssemblyInformation.ProductName);
            // Reads the same setting as the parameter export path, so both share the last folder
            // used, though their defaults differ.
            return GetLastPathFileDirectory(Properties.Settings.Default.ExportParameterPath, defaultPath);
        }

        /// <summary>
        /// Gets the error event file directory.
        /// </summary>
        /// <returns>The last directory used on PC.</returns>
        public static string GetErrorEventFileDirectory()
		{
			
            String defaultPath = Path.Combine(
                                              Environment.GetFolderPath(Environment.SpecialFolder.Personal), 
                                              AssemblyInformation.ProductName);
			// Uses its own setting, separate from the error export path.
			String filePath = GetLastPathFileDirectory(
			                                              Properties.Settings.Default.ErrorEventExportInitialFolder, 
			                                              defaultPath);
            return filePath;
		}

        /// <summary>
        /// Sets the error event fiel directory.
        /// </summary>
        /// <returns>Void.</returns>
        /// <param name="newDirectory">New directory.</param>
        public static void SetErrorEventFielDirectory(string newDirectory)
		{
			if (string.IsNullOrEmpty(newDirectory))
            {
                return;
            }
			
			if (Directory.Exists(newDirectory))
            {
                Properties.Settings.Default.ErrorEventExportInitialFolder = newDirectory;
                Properties.Settings.Default.Save();
            }
			
		}

        /*************************************** Private methods region ****************************************/

        private static string GetLastPathFileDirectory(string lastPath, string defaultPath)
        {
            // Null, empty or deleted saved paths all fall back to the default, which is created
            // when missing.
            if (String.IsNullOrEmpty(lastPath))
            {
                lastPath = GetDefaultPath(defaultPath);
            }
            else
            {
                if (!Directory.Exists(lastPath))
                {
                    lastPath = GetDefaultPath(defaultPath);
                }
            }
            return lastPath;
        }

        /// <summary>
        /// CreateDirectory makes any missing parent folders and can throw on I/O or access errors;
        /// these are not caught here.
        /// </summary>
        private static string GetDefaultPath(string defaultPath)
        {
            if (!Directory.Exists(defaultPath))
            {
                Directory.CreateDirectory(defaultPath);
            }
            return defaultPath;
        }
    }
}
