using Business.ParameterAdapters;
using ComDLL.Device.DeviceParameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using log4net;
using System.Reflection;

namespace Business.Entities
{
  /// <summary>
  /// Root of the saved parameter list; the parameterless constructor below exists so XmlSerializer
  /// can rebuild it, which leaves connection null and LoadData unusable on such an instance.
  /// </summary>
  [XmlRoot("Parameters")]
  public class ParameterDescriptionRepository
  {
    private Connection connection;
    private bool savingWithPasswords;
    private bool isInverterActivated;

    [XmlElement("FirmwarePackageVersion")]
    public string FirmwarePackageDescription { get; set; }

    [XmlElement("Parameter")]
    public List<ParameterDescription> Parameters { get; set; }

    public ParameterDescriptionRepository(Connection connection, bool savingWithPasswords, bool isInverterActivated)
    {
      this.connection = connection;
      this.savingWithPasswords = savingWithPasswords;
      this.isInverterActivated = isInverterActivated;
    }

    public ParameterDescriptionRepository()
    {
    }

        /// <summary>
        /// Rebuilds Parameters from scratch and returns false as soon as the link to the inverter
        /// drops, leaving whatever was read so far in the list.
        /// </summary>
        public bool LoadData()
        {
            Parameters = new List<ParameterDescription>();

            FirmwarePackageDescription = connection.FirmwarePackageVersion;

            // Este es el que saca la lista de parametros + value
            foreach (DeviceParameter parameter in connection.Inverter.Parameters.ParametersList.Values)
            {
                PasswordLevel passwordLevel = parameter.Flags.PasswordLevel;
                ushort parameterNumber = parameter.ParameterNumber;

                // Checked per parameter and per array element so a lost connection stops the read
                // quickly instead of failing on every remaining adapter call.
                if(!connection.IsApplicationConnectedToInverter) return false;

                // Only Service, Mice and Inep protected parameters are collected; every other
                // level is skipped.
                if (passwordLevel != PasswordLevel.Service && 
                    passwordLevel != PasswordLevel.Mice &&
                    passwordLevel != PasswordLevel.Inep)
                    continue;

                if(parameterNumber == 0x032A) continue; //skip pnu 810 because of error

                // One entry per array element; an ArraySize of zero adds nothing for that
                // parameter.
                for (ushort index = parameter.ArraySize, i = 0; i < index; i++)
                {
                    if(!connection.IsApplicationConnectedToInverter) return false;

                    var parameterDescription = new ParameterDescription
                    {
                        PNU = parameterNumber,
                        Index = i
                    };
                    AddParameterDescriptionToList(parameterDescription);

                    // Index is at most 255 here, so even a larger ArraySize yields no more than
                    // 256 entries per parameter.
                    if (i >= 255) break;
                }
            }
            return true;
        }

        /// <summary>
        /// Elements with no matching adapter are left out of the list rather than stored without a
        /// value.
        /// </summary>
        private void AddParameterDescriptionToList(ParameterDescription parameterDescription)
        {
            ReadingParameterAdapter parameterAdapter = null;
            parameterAdapter = ParameterAdapterTypes.GetParameterAdapter(connection, parameterDescription.PNU,
                                                                             parameterDescription.Index);
            if (parameterAdapter != null)
            {
                parameterAdapter.ReadValue();
                parameterDescription.Value = parameterAdapter.ControlValue;
                
                Parameters.Add(parameterDescription);
            }
        }
        /// <summary>
        /// Reflection.MethodBase.GetCurrentMethod().DeclaringType is used to get the Type object. This ensures that the logger is always named correctly, 
        /// even if the code is refactored. In C#, you can use StackTrace frames and reflection to get the declaring typeof the calling frame. 
        /// This does not depend on the frame index and yields the correct type info. 
        /// To get the declaring type of a function, you can do something as follows: 
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
