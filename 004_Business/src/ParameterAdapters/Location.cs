namespace Business.ParameterAdapters
{
    /// <summary>
    /// Where the device keeps a parameter once written: in its short-term memory (with or without
    /// recording) or in the long-term parameters, which must be persisted after writing.
    /// </summary>
    public enum Location
    {
        ShortTerm,
        SRWithRecording,
        LongTerm
    }
}
