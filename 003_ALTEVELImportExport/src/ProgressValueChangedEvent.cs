/*
 * Signature shared by the progress events of the import and export interfaces.
 */
namespace ALTEVEL.ImportExport
{
    public delegate void ProgressValueChangedEvent(object sender, ProgressChangedEventArgs e);
}
