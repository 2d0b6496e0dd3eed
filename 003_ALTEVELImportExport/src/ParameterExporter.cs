using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using ALTEVEL.Data;
using ComDLL.Device;
using ComDLL.Device.DeviceParameters;
using ComDLL.Protocols.Uss;
using log4net;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace ALTEVEL.ImportExport
{
    /// <summary>
    /// Reads every parameter value of a device and writes them to a parameter list file (XML) or to a
    /// PDF report.
    /// </summary>
    public class ParameterExporter : IExportParameters
    {
        private const double Margin = 50;
        private const double LineHeight = 14;
        private static readonly double[] Columns = { Margin, Margin + 80, Margin + 160 };

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Device device;

        static ParameterExporter()
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new PdfFontResolver();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterExporter"/> class.
        /// </summary>
        /// <param name="device">The connected device (a ComDLL Device) whose parameters are exported.</param>
        public ParameterExporter(IDevice device)
        {
            this.device = (Device)device;
            this.Faults = new List<ParameterID>();
        }

        /// <summary>
        /// Raised after each parameter read, with the share of parameters read in percent.
        /// </summary>
        public event ProgressValueChangedEvent ProgressValueChanged;

        /// <summary>
        /// Gets whether a parameter value could not be read in the last export.
        /// </summary>
        public bool HasExportError
        {
            get { return this.Faults.Count > 0; }
        }

        /// <summary>
        /// Gets the parameter values that could not be read in the last export.
        /// </summary>
        public List<ParameterID> Faults { get; private set; }

        /// <summary>
        /// Writes every readable parameter value to a parameter list file. The layout is taken from the
        /// device's own parameter descriptions, so isNewFirmware changes nothing here.
        /// </summary>
        public void WriteToXml(bool isNewFirmware, string outputFilePath, CancellationToken cancelToken)
        {
            List<SimpleParameterValue> values = this.ReadAll(cancelToken);
            ParameterListFile.Save(outputFilePath, this.device.Properties.FirmwareVersion.PackageVersion, values);
        }

        /// <summary>
        /// Writes every readable parameter value to a PDF report: the device on top, then one line per
        /// value with number, index and value. The layout is taken from the device's own parameter
        /// descriptions, so isNewFirmware changes nothing here.
        /// </summary>
        public void WriteToPdf(bool isNewFirmware, string outputFilePath, CancellationToken cancelToken)
        {
            List<SimpleParameterValue> values = this.ReadAll(cancelToken);
            string title = string.Format(
                CultureInfo.InvariantCulture,
                "{0} {1} ({2})",
                this.device.Properties.DeviceType,
                this.device.Properties.SerialNumber,
                this.device.Properties.FirmwareVersion.PackageVersion);
            var font = new XFont("Segoe WP", 10);

            using (var document = new PdfDocument())
            {
                document.Info.Title = title;
                double y;
                XGraphics graphics = NewPage(document, font, title, out y);
                foreach (SimpleParameterValue value in values)
                {
                    if (y > graphics.PageSize.Height - Margin)
                    {
                        graphics.Dispose();
                        graphics = NewPage(document, font, title, out y);
                    }

                    DrawLine(graphics, font, y, value.ParameterNumber.ToString(CultureInfo.InvariantCulture), value.Index.ToString(CultureInfo.InvariantCulture), ParameterListFile.Text(value));
                    y += LineHeight;
                }

                graphics.Dispose();
                document.Save(outputFilePath);
            }
        }

        /// <summary>
        /// Adds a page with the title and the column heads; y is where the first value line goes.
        /// </summary>
        private static XGraphics NewPage(PdfDocument document, XFont font, string title, out double y)
        {
            XGraphics graphics = XGraphics.FromPdfPage(document.AddPage());
            graphics.DrawString(title, font, XBrushes.Black, Margin, Margin);
            DrawLine(graphics, font, Margin + (2 * LineHeight), "PNU", "Index", "Value");
            y = Margin + (3 * LineHeight);
            return graphics;
        }

        private static void DrawLine(XGraphics graphics, XFont font, double y, params string[] cells)
        {
            for (int i = 0; i < cells.Length; i++)
            {
                graphics.DrawString(cells[i], font, XBrushes.Black, Columns[i], y);
            }
        }

        /// <summary>
        /// Reads every element of every parameter of the device; the ones it refuses go to Faults.
        /// </summary>
        private List<SimpleParameterValue> ReadAll(CancellationToken cancelToken)
        {
            this.Faults = new List<ParameterID>();
            var values = new List<SimpleParameterValue>();
            List<DeviceParameter> parameters = this.device.Parameters.ParametersList.Values.ToList();
            for (int i = 0; i < parameters.Count; i++)
            {
                for (ushort index = 0; index < parameters[i].ArraySize; index++)
                {
                    cancelToken.ThrowIfCancellationRequested();
                    try
                    {
                        values.Add((SimpleParameterValue)this.device.ReadParameterValue(parameters[i].ParameterNumber, index));
                    }
                    catch (UssException ex)
                    {
                        Log.Warn(string.Format(CultureInfo.InvariantCulture, "Parameter {0}[{1}] could not be read", parameters[i].ParameterNumber, index), ex);
                        this.Faults.Add(new ParameterID(parameters[i].ParameterNumber, index));
                    }
                }

                this.ProgressValueChanged?.Invoke(this, new ProgressChangedEventArgs(100.0 * (i + 1) / parameters.Count));
            }

            return values;
        }
    }
}
