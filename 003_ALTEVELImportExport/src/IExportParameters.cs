/*
 * Declares the contract for exporting parameters to XML or PDF files. It reports progress through
 * an event and exposes an error flag and a list of failed parameter IDs.
 */
using System.Collections.Generic;
using ALTEVEL.Data;
using PdfSharp;
using PdfSharp.Pdf;

namespace ALTEVEL.ImportExport
{
    public interface IExportParameters
    {
        event ProgressValueChangedEvent ProgressValueChanged;
        void WriteToXml(bool isNewFirmware, string outputFilePath,System.Threading.CancellationToken cancelToken);
        void WriteToPdf(bool isNewFirmware, string outputFilePath, System.Threading.CancellationToken cancelToken);
         bool HasExportError { get; }
        List<ParameterID> Faults { get; }
    }

}
