namespace MultiMelriTro.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ActivatedInverters {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ActivatedInverters() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MultiMelriTro.Resources.ActivatedInverters", typeof(ActivatedInverters).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The activation storage file is read-only; no inverters were imported..
        /// </summary>
        internal static string ActivationStorageFileReadOnly {
            get {
                return ResourceManager.GetString("ActivationStorageFileReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The activation storage file is read-only and could not be deleted..
        /// </summary>
        internal static string ErrorActivationReadOnlyMessage {
            get {
                return ResourceManager.GetString("ErrorActivationReadOnlyMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A backup copy was saved as {0}..
        /// </summary>
        internal static string ErrorBakFileCreatedMessage {
            get {
                return ResourceManager.GetString("ErrorBakFileCreatedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The backup copy {0} is read-only and could not be written..
        /// </summary>
        internal static string ErrorBakFileReadOnlyMessage {
            get {
                return ResourceManager.GetString("ErrorBakFileReadOnlyMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file {0} is corrupted and could not be imported..
        /// </summary>
        internal static string ErrorImportFileCorruptedMessage {
            get {
                return ResourceManager.GetString("ErrorImportFileCorruptedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file {0} was not found..
        /// </summary>
        internal static string ErrorImportFileNotFoundMessage {
            get {
                return ResourceManager.GetString("ErrorImportFileNotFoundMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The activation storage {0} is corrupted..
        /// </summary>
        internal static string ErrorLoadActivationCorruptedMessage {
            get {
                return ResourceManager.GetString("ErrorLoadActivationCorruptedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} inverters were imported..
        /// </summary>
        internal static string InvertersSuccessfullyImported {
            get {
                return ResourceManager.GetString("InvertersSuccessfullyImported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The activation storage is created again from the inverters listed..
        /// </summary>
        internal static string RecreateActivationStorageMessage {
            get {
                return ResourceManager.GetString("RecreateActivationStorageMessage", resourceCulture);
            }
        }
    }
}
