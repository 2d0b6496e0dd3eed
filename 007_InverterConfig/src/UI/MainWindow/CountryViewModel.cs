/*
 * Reading fills this model with two ushort parameter adapters, country code and grid code. Both
 * are built with 600 as the first argument, and 0 and 1 as the second. After the base fill they
 * are appended to ControlsList.
 */
namespace InverterConfig.UI.MainWindow
{
	using System.Collections.Generic;
	using Business.ParameterAdapters;

	public class CountryViewModel : ReadingViewModel
	{
		/// <summary>
		/// Gets or sets the country code parameter adapter.
		/// </summary>
		public UshortParameterAdapter CountryCodeAdapter { get; set; }

		public UshortParameterAdapter GridCodeAdapter { get; set; }

		protected override void ReadFill()
		{
			base.ReadFill();

			this.CountryCodeAdapter = new UshortParameterAdapter(600, 0);
			this.GridCodeAdapter = new UshortParameterAdapter(600, 1);
			this.ControlsList.AddRange(new List<IParameterAdapter> { this.CountryCodeAdapter, this.GridCodeAdapter });
		}
	}
}
