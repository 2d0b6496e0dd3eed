namespace Business.Constants
{
    /// <summary>
    /// Command strings sent to the device exactly as written; they are matched on the device side,
    /// so spelling and case must be kept.
    /// </summary>
    public static class RtpCommands
    {
        /// <summary>
        /// The command that turn on inverter screen test mode
        /// </summary>
        public const string RtpCommandPortalTest = "DORBETEC.PORTAL_Testfunktion";

        /// <summary>
        /// The command used to receive the current date
        /// </summary>
        public const string RtpCommandGetLastDate = "DORBETEC.PORTAL_GetFlash 0";

        /// <summary>
        /// The command used to receive error list
        /// </summary>
        public const string RtpCommandGetLastError = "DORBETEC.PORTAL_GetFlash 1";

        /// <summary>
        /// The command used to receive GAK data
        /// </summary>
        public const string RtpCommandGetLastGAKData = "DORBETEC.PORTAL_GetFlash 2";

        /// <summary>
        /// The command used to send the last date to device
        /// </summary>
        public const string RtpCommandSetSendData = "DORBETEC.PORTAL_SetFlash 0";

        /// <summary>
        /// The command used to get the device firmware version
        /// </summary>
        public const string GetFirmwareVersion = "DORBETEC.GetFirmwareVersion";

        /// <summary>
        /// The command used to get all PNUs of a device
        /// </summary>
        public const string RtpCommandGetAllPNUs = "DORBETEC.PARAM_GetNummernListe";

        /// <summary>
        /// The command used to get number of indexes of a PNU
        /// </summary>
        public const string RtpCommandGetNumberOfIndexes = "DORBETEC.PARAM_GetArraySizeFor";

        /// <summary>
        /// Gets all participant ids and installed devices in an xml formatted string
        /// </summary>
        public const string RtpCommandParticipantOverviewData = "DORBETEC.GAKMANAGER_GetAllGakIdsAsXml";

        /// <summary>
        /// Returns installed devices which is updated in every 5 seconds
        /// </summary>
        public const string RtpCommandParticipantScanUpdate = "DORBETEC.GAKMANAGER_ParticipantScan_Update";

        /// <summary>
        /// Starts GAK scan
        /// </summary>
        public const string RtpCommandParticipantScanStart = "DORBETEC.GAKMANAGER_ParticipantScan_Start";

        /// <summary>
        /// Sets a Py(s) parameter
        /// </summary>
        public const string RtpCommandSetParameter = "DORBETEC.SetParameter";

        /// <summary>
        /// The command used to send the list of errors to device
        /// </summary>
        public const string RtpCommandSetSendError = "DORBETEC.PORTAL_SetFlash 1";

        /// <summary>
        /// The command used to send the GAK data to device
        /// </summary>
        public const string RtpCommandSetSendGAKData = "DORBETEC.PORTAL_SetFlash 2";

        /// <summary>
        /// RTP command to get country data
        /// </summary>
        public const string RtpCommandCountryData = "DORBETEC.GetLaendercodeListe";

        /// <summary>
        /// RTP command to start self test
        /// </summary>
        public const string RtpCommandSelftestStart = "DORBETEC.SelftestStart {0}";

        /// <summary>
        /// Update function for self test
        /// </summary>
        public const string RtpCommandSelftestUpdate = "DORBETEC.SelftestUpdate";

        /// <summary>
        /// RTP command to reboot inverter
        /// </summary>
        public const string RtpCommandRebootInverter = "DORBETEC.GLOBPPC_Reboot";

        /// <summary>
        /// Stops automatic flushing of parameter writes; it is paired with EnableSRAutoFlush.
        /// </summary>
        public const string DisableSRAutoFlush = "DORBETEC.PARAM_AutoFlushing_Disable";

        public const string EnableSRAutoFlush = "DORBETEC.PARAM_AutoFlushing_Enable";

        /// <summary>
        /// RTP command to persist parameters in Flash memory
        /// </summary>
        public const string RtpCommandPersistParameters = "DORBETEC.GLOBPPC_WS_WriteFlash";

        /// <summary>
        /// Sent without arguments.
        /// </summary>
        public const string KillAllFutureTimes = "DORBETEC.GLOBPPC_KillAllFutureTimes";

        public const string GetTime = "DORBETEC.GetTime";

        /// <summary>
        /// The value is inserted between literal double quotes, so the formatted time must not
        /// contain a quote itself.
        /// </summary>
        public const string SetTime = "DORBETEC.SetTime \"{0}\"";
    }
}
