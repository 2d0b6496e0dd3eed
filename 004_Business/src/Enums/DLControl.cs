/*
 * Two-state switch with explicit values: Off is 0 and On is 1.
 */
namespace Business.Enums
{
    public enum DLControl
    {
        Off = 0,
        On = 1
    }
}
