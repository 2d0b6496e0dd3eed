namespace MultiMelriTro.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Messages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Messages() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MultiMelriTro.Resources.Messages", typeof(Messages).Assembly);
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
        ///   Looks up a localized string similar to Do you want to cancel saving?.
        /// </summary>
        internal static string ConfirmationNeededMessage {
            get {
                return ResourceManager.GetString("ConfirmationNeededMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The connection was lost while saving..
        /// </summary>
        internal static string ConnectionLostWhileSaving {
            get {
                return ResourceManager.GetString("ConnectionLostWhileSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The address entered is not valid..
        /// </summary>
        internal static string InvalidAddress {
            get {
                return ResourceManager.GetString("InvalidAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The inverter is not activated..
        /// </summary>
        internal static string InverterNotActivated {
            get {
                return ResourceManager.GetString("InverterNotActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The inverter could not be connected..
        /// </summary>
        internal static string InverterNotConnected {
            get {
                return ResourceManager.GetString("InverterNotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No inverter was found at the given address..
        /// </summary>
        internal static string InverterNotFoundMessage {
            get {
                return ResourceManager.GetString("InverterNotFoundMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The IP address is not valid..
        /// </summary>
        internal static string IPErrorsMessage {
            get {
                return ResourceManager.GetString("IPErrorsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter an IP address..
        /// </summary>
        internal static string IpEmptyMessage {
            get {
                return ResourceManager.GetString("IpEmptyMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The start IP address must not be greater than the end IP address..
        /// </summary>
        internal static string IpRangeInvalid {
            get {
                return ResourceManager.GetString("IpRangeInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to These parameters could not be saved:{0}.
        /// </summary>
        internal static string ParametersNotSaved {
            get {
                return ResourceManager.GetString("ParametersNotSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The inverter did not accept the password..
        /// </summary>
        internal static string PasswordFailed {
            get {
                return ResourceManager.GetString("PasswordFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving was cancelled..
        /// </summary>
        internal static string SaveCancelled {
            get {
                return ResourceManager.GetString("SaveCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameters are being saved. Wait until saving has finished or cancel it..
        /// </summary>
        internal static string SaveInProgressMessage {
            get {
                return ResourceManager.GetString("SaveInProgressMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a URL..
        /// </summary>
        internal static string URLEmptyMessage {
            get {
                return ResourceManager.GetString("URLEmptyMessage", resourceCulture);
            }
        }
    }
}
