/*
 * Creates an object by reflection from a type name and publishes it through INotifyPropertyChanged
 * so that bindings pick up the new instance. Setting ResourceType or calling Reload resolves the
 * name with Type.GetType, invokes a parameterless instance constructor and stores the result in
 * Resource. It then raises PropertyChanged for "Resource". If the name cannot be resolved, the
 * error is logged and the earlier instance stays in place.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using log4net;

namespace InverterConfig.Resources
{
    public class ResourcesAdapter : INotifyPropertyChanged
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        private object resource;
        private string resourceType;

        public object Resource
        {
            get { return resource; }
        }

        /// <summary>
        /// Uses reflection to create a new instance of the given ResourceType.
        /// Do NOT use this with large resource-files.
        /// 
        /// </summary>
        public string ResourceType
        {
            get { return resourceType; }
            set 
            {
                resourceType = value;
                InstantiateResourceFile();
            }
        }



        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public void Reload()
        {
            InstantiateResourceFile();
        }

        private void InstantiateResourceFile()
        {
            // Type.GetType resolves names outside the calling assembly and mscorlib only when they
            // are assembly-qualified; otherwise it yields null and the early return below applies.
            Type resourceConstructor = Type.GetType(ResourceType);
            if (resourceConstructor == null)
            {
                Log.ErrorFormat("Unable to determine the type of {0}", ResourceType);
                return;
            }
            // The lookup matches only a non-public parameterless constructor, such as the internal
            // constructor of a generated resource class.
            resource = resourceConstructor.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(null);
            // Raised after the field is replaced, so listeners read the new instance.
            RaisePropertyChanged("Resource");
        }
    }
}
