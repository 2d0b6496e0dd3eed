namespace Business.Enums
{
    /// <summary>
    /// Reactive-power modes with explicit values 0 to 10, so each value stays fixed if members are
    /// reordered; 0 means no reactive-power function.
    /// </summary>
    public enum OperatingMode
    {
        NoReactivePowerFunctionality = 0,
        StaticCosφ = 1,
        VariableCosφ = 2,
        PowerCharacteristic = 3,
        VoltageCharacteristic = 4,
        VariableQ = 5,
        StaticQ = 6,
        ReactivePowerCharacteristicLock = 7,
        PowerCharacteristicLock = 8,
        VariableQReducedActivePower = 9,
        StaticQReducedActivePower = 10
    }
}
