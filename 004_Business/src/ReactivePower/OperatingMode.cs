namespace Business.ReactivePower
{
    /// <summary>
    /// The reactive power operating modes the program offers; where a mode is one of
    /// Business.Enums.OperatingMode it has the same number.
    /// </summary>
    public enum OperatingMode
    {
        CosPhiSaved = 1,
        CosPhiUnsaved = 2,
        CosPhiOverP = 3,
        CosPhiOverVoltage = 4,
        QunsavedResponseToReactivePowerSetpoints = 5,
        QSaved = 6,
        CosPhiOverPActive = 8,
        QunsavedResponseToReactivePowerSetpointsWithActivePowerReduction = 9,
        QSavedActivePowerReduction = 10,
        QOffset = 11,
        QOverGridVoltage = 12,
        QOverPHysteresis = 13
    }
}
