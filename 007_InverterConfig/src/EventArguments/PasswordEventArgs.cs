/*
 * Carries a connection together with its collection of password levels as event data; both are set
 * once in the constructor and read-only from outside.
 */
using System;
using System.Collections.ObjectModel;
using Business;
using ComDLL.Device.DeviceParameters;

namespace InverterConfig.EventArguments
{
    public class PasswordEventArgs : EventArgs
    {
        public Collection<PasswordLevel> Levels { get; private set; }
        public Connection Connection { get; private set; }

        public PasswordEventArgs(Connection connection, Collection<PasswordLevel> levels)
        {
            Connection = connection;
            Levels = levels;
        }
    }
}
