/*
 * Backs a characteristic curve window with eleven editable points read from the inverter over a
 * Connection. The operating mode given to the constructor picks the rated value title, the
 * parameter the points are read from and the x position each point gets. ReadFill, an override of
 * the SavingViewModel base, reads the eleven values once, keeps them in the CharacteristicValue
 * properties and adds those same adapters to ControlsList on each call. GraphCommand and
 * RefreshValues both work on the stored adapters, so ReadFill must have run before either is used.
 * Setting CultureLanguage relocalizes the title and every point.
 */
using AE.Enums;
using Business;
using Business.Entities;
using Business.Enums;
using Business.Interfaces;
using Business.Managers;
using Business.ParameterAdapters;
using ComDLL.Device;
using InverterConfig.EventArguments;
using InverterConfig.Helpers;
using InverterConfig.Resources;
using InverterConfig.Resources.Messages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;

namespace InverterConfig.ViewModels
{
  /// <summary>
  /// This class handles the characteristic curve window's behaviour.
  /// </summary>
  public class CharacteristicCurveViewModel : SavingViewModel
  {
    /// <summary>
    /// Stays null until the first assignment, so the first set of CultureLanguage always gets past
    /// the equality check, even when the value is null.
    /// </summary>
    private CultureInfo cultureLanguage;
    private string ratedValueTitle;
    private double minimumCosPhi;
    /// <summary>
    /// The eleven curve points, indexes 0 to 10. They are created only in ReadFill and must exist
    /// before RefreshValues or OnDrawGraph runs, because both go straight to their Point without a
    /// null check.
    /// </summary>
    private CharacteristicDegreeParameterAdapter characteristicValue0;
    private CharacteristicDegreeParameterAdapter characteristicValue1;
    private CharacteristicDegreeParameterAdapter characteristicValue2;
    private CharacteristicDegreeParameterAdapter characteristicValue3;
    private CharacteristicDegreeParameterAdapter characteristicValue4;
    private CharacteristicDegreeParameterAdapter characteristicValue5;
    private CharacteristicDegreeParameterAdapter characteristicValue6;
    private CharacteristicDegreeParameterAdapter characteristicValue7;
    private CharacteristicDegreeParameterAdapter characteristicValue8;
    private CharacteristicDegreeParameterAdapter characteristicValue9;
    private CharacteristicDegreeParameterAdapter characteristicValue10;
    /// <summary>
    /// Cache flag for ReadFill: while true, later ReadFill calls reuse the stored adapters and do
    /// not read from the device. Only SetParametersAlreadyReadToFalse sets it back to false.
    /// </summary>
    bool parametersAlreadyRead = false;
    /// <summary>
    /// Built on the first get of GraphCommand and reused after that.
    /// </summary>
    private ICommand graphCommand;


    /// <summary>
    /// The title chosen here must match the one in RefreshValues. Both compare against PMode only,
    /// so PDelMode, VMode and any other mode get the rated voltage title.
    /// </summary>
    public CharacteristicCurveViewModel(Connection connection, OperatingMode operatingMode)
      : base(connection)
    {
      SelectedMode = operatingMode;
      if (SelectedMode == OperatingMode.PMode)
      {
        RatedValueTitle = ReactivePowerSettingsWindow.RatedPowerField;
      }
      else
      {
        RatedValueTitle = ReactivePowerSettingsWindow.RatedVoltageField;
      }

    }

    /// <summary>
    /// Changing the culture sends the change notification first and then relocalizes the title and
    /// the points through RefreshValues.
    /// </summary>
    public CultureInfo CultureLanguage
    {
      get { return cultureLanguage; }
      set
      {
        // Setting an equal culture returns early, so it sends no notification and does no refresh.
        // A null value gets past this check while the field is null. After that, if the field is
        // set and the value is null, Equals(null) is false, so the field is set to null.
        if (cultureLanguage != null && cultureLanguage.Equals(value))
          return;

        cultureLanguage = value;
        RaisePropertyChanged("CultureLanguage");
        RefreshValues();
      }
    }
    #region Property for testing

    /// <summary>
    /// Gets the rated value title.
    /// </summary>
    /// <value>The rated value title.</value>
    public string RatedValueTitle
    {
      get { return ratedValueTitle; }
      set { ratedValueTitle = value; RaisePropertyChanged("RatedValueTitle"); }
    }

    /// <summary>
    /// Gets the grid increments.
    /// </summary>
    /// <value>The increment.</value>
    public double Increment
    {
      // A step of 10^-10, which is 0.0000000001. It matches FormatString, because "F10" shows ten
      // decimal places and so shows exactly one step of this increment.
      get { return Math.Pow(10, -10); }
    }

    /// <summary>
    /// Gets the format string.
    /// </summary>
    /// <value>The format string.</value>
    public string FormatString
    {
      // A standard numeric format with fixed point and ten decimals. For example, 0.95 is shown as
      // 0.9500000000.
      get { return "F10"; }
    }

    /// <summary>
    /// Gets the values of the type type-combobox.
    /// </summary>
    /// <value>The type combo box items.</value>
    public IDictionary<int, string> TypeComboBoxItems
    {
      // Calls LanguageManager on every get and does not keep the result in this class.
      get { return LanguageManager.GetCharacteristicTypeNamePairs(); }
    }

    /// <summary>
    /// Gets or sets the minimum cos phi.
    /// </summary>
    /// <value>The minimum cos phi.</value>
    public double MinimumCosPhi
    {
      // Set from the firmware offset limit on every ReadFill call, even when the points themselves
      // come from the cache.
      get { return minimumCosPhi; }
      set { minimumCosPhi = value;
      RaisePropertyChanged("MinimumCosPhi"); }
    }

    /// <summary>
    /// Gets the maximum cos phi.
    /// </summary>
    /// <value>The maximum cos phi.</value>
    public double MaximumCosPhi
    {
      // Together with MinimumCosPhi, this sets the allowed cos phi range; the upper end is fixed
      // at 1.0.
      get { return 1.0; }
    }

    /// <summary>
    /// Gets the minimum time constant.
    /// </summary>
    /// <value>The minimum time constant.</value>
    public ushort MinimumTimeConstant
    {
      // Together with MaximumTimeConstant, this covers the full ushort range, 0 to 65535.
      get { return 0; }
    }
    /// <summary>
    /// Gets the maximum time constant.
    /// </summary>
    /// <value>The maximum time constant.</value>
    public ushort MaximumTimeConstant
    {
      get { return ushort.MaxValue; }
    }

    /// <summary>
    /// Gets the selected operating mode.
    /// </summary>
    /// <value>The selected mode.</value>
    public OperatingMode SelectedMode { get; private set; }
    #endregion

    #region getter/setter
    /// <summary>
    /// Gets or sets the characteristic value0.
    /// </summary>
    /// <value>The characteristic value0.</value>
    public CharacteristicDegreeParameterAdapter CharacteristicValue0
    {
      get { return characteristicValue0; }
      // Each CharacteristicValue setter replaces the whole adapter and raises its own property
      // name. Changes inside the adapter or its Point send no notification from here.
      set { characteristicValue0 = value; RaisePropertyChanged("CharacteristicValue0"); }
    }
    /// <summary>
    /// Gets or sets the characteristic value1.
    /// </summary>
    /// <value>The characteristic value1.</value>
    public CharacteristicDegreeParameterAdapter CharacteristicValue1
    {
      get { return characteristicValue1; }
      set { characteristicValue1 = value; RaisePropertyChanged("CharacteristicValue1"); }
    }
    /// <summary>
    /// Gets or sets the characteristic value2.
    /// </summary>
    /// <value>The characteristic value2.</value>
    public CharacteristicDegreeParameterAdapter CharacteristicValue2
    {
      get { return characteristicValue2; }
      set { characteristicValue2 = value; RaisePropertyChanged("CharacteristicValue2"); }
    }
    /// <summary>
    /// Gets or sets the characteristic value3.
    /// </summary>
    /// <value>The characteristic value3.</value>
    public CharacteristicDegreeParameterAdapter CharacteristicValue3
    {
      get { return characteristicValue3; }
      set { characteristicValue3 = value; RaisePropertyChanged("CharacteristicValue3"); }
    }
    /// <summary>
    /// Gets or sets the characteristic value4.
    /// </summary>
    /// <value>The characteristic value4.</value>
    public CharacteristicDegreeParameterAdapter CharacteristicValue4
    {
      get { return characteristicValue4; }
      set { characteristicValue4 = value; RaisePropertyChanged("CharacteristicValue4"); }
    }
    /// <summary>
    /// Gets or sets the characteristic value5.
    /// </summary>
    /// <value>The characteristic value5.</value>
    public CharacteristicDegreeParameterAdapter CharacteristicValue5
    {
      get { return characteristicValue5; }
      set { characteristicValue5 = value; RaisePropertyChanged("CharacteristicValue5"); }
    }
    /// <summary>
    /// Gets or sets the characteristic value6.
    /// </summary>
    /// <value>The characteristic value6.</value>
    public CharacteristicDegreeParameterAdapter CharacteristicValue6
    {
      get { return characteristicValue6; }
      set { characteristicValue6 = value; RaisePropertyChanged("CharacteristicValue6"); }
    }
    /// <summary>
    /// Gets or sets the characteristic value7.
    /// </summary>
    /// <value>The characteristic value7.</value>
    public CharacteristicDegreeParameterAdapter CharacteristicValue7
    {
      get { return characteristicValue7; }
      set { characteristicValue7 = value; RaisePropertyChanged("CharacteristicValue7"); }
    }
    /// <summary>
    /// Gets or sets the characteristic value8.
    /// </summary>
    /// <value>The characteristic value8.</value>
    public CharacteristicDegreeParameterAdapter CharacteristicValue8
    {
      get { return characteristicValue8; }
      set { characteristicValue8 = value; RaisePropertyChanged("CharacteristicValue8"); }
    }
    /// <summary>
    /// Gets or sets the characteristic value9.
    /// </summary>
    /// <value>The characteristic value9.</value>
    public CharacteristicDegreeParameterAdapter CharacteristicValue9
    {
      get { return characteristicValue9; }
      set { characteristicValue9 = value; RaisePropertyChanged("CharacteristicValue9"); }
    }
    /// <summary>
    /// Gets or sets the characteristic value10.
    /// </summary>
    /// <value>The characteristic value10.</value>
    public CharacteristicDegreeParameterAdapter CharacteristicValue10
    {
      get { return characteristicValue10; }
      set { characteristicValue10 = value; RaisePropertyChanged("CharacteristicValue10"); }
    }

    #endregion

    /// <summary>
    /// Sets the parameters already read false.
    /// </summary>
    public void SetParametersAlreadyReadToFalse()
    {
      // The next ReadFill call reads all eleven values again from the connected device and
      // replaces the adapters with new ones.
      parametersAlreadyRead = false;
    }

    /// <summary>
    /// The firmware limit and the device values are read through the base class's Connection. The
    /// device read happens only the first time, or again after SetParametersAlreadyReadToFalse.
    /// Filling the list happens on every call.
    /// </summary>
    protected override void ReadFill()
    {
      // Runs before the cache check, so this bound is recomputed each time, even when the point
      // values are reused.
      MinimumCosPhi = Formulas.CosDegrees(FirmwareManager.SystemSpecificOffsetLimit);
      // read the degree-values 
      if (!parametersAlreadyRead)
      {
        // PMode and PDelMode both read parameter 1168 and place point i at x = 10 × i. For
        // example, index 3 gets x = 30 and index 10 gets x = 100.
        if (SelectedMode == OperatingMode.PMode || SelectedMode == OperatingMode.PDelMode)
        {
          // For each index, GetParameterValue gets the raw entry and ReadInverterParameter turns
          // it into the double used as the point's y value. The adapter keeps the parameter number
          // and the index together with the point.
          ComDLL.Device.DeviceParameters.ParameterValue pValue = ParameterManager.GetParameterValue(Connection, 1168, 0);
          double valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue0 = new CharacteristicDegreeParameterAdapter(1168, 0, new CharacteristicPoint(0, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1168, 1);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue1 = new CharacteristicDegreeParameterAdapter(1168, 1, new CharacteristicPoint(10, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1168, 2);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue2 = new CharacteristicDegreeParameterAdapter(1168, 2, new CharacteristicPoint(20, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1168, 3);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue3 = new CharacteristicDegreeParameterAdapter(1168, 3, new CharacteristicPoint(30, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1168, 4);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue4 = new CharacteristicDegreeParameterAdapter(1168, 4, new CharacteristicPoint(40, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1168, 5);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue5 = new CharacteristicDegreeParameterAdapter(1168, 5, new CharacteristicPoint(50, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1168, 6);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue6 = new CharacteristicDegreeParameterAdapter(1168, 6, new CharacteristicPoint(60, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1168, 7);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue7 = new CharacteristicDegreeParameterAdapter(1168, 7, new CharacteristicPoint(70, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1168, 8);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue8 = new CharacteristicDegreeParameterAdapter(1168, 8, new CharacteristicPoint(80, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1168, 9);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue9 = new CharacteristicDegreeParameterAdapter(1168, 9, new CharacteristicPoint(90, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1168, 10);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue10 = new CharacteristicDegreeParameterAdapter(1168, 10, new CharacteristicPoint(100, valueDegree));
        }
        else if (SelectedMode == OperatingMode.VMode)
        {
          // VMode reads parameter 1169 and places point i at x = 90 + 2 × i. For example, index 0
          // gets x = 90, index 5 gets x = 100 and index 10 gets x = 110.
          ComDLL.Device.DeviceParameters.ParameterValue pValue = ParameterManager.GetParameterValue(Connection, 1169, 0);
          double valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue0 = new CharacteristicDegreeParameterAdapter(1169, 0, new CharacteristicPoint(90, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1169, 1);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue1 = new CharacteristicDegreeParameterAdapter(1169, 1, new CharacteristicPoint(92, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1169, 2);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue2 = new CharacteristicDegreeParameterAdapter(1169, 2, new CharacteristicPoint(94, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1169, 3);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue3 = new CharacteristicDegreeParameterAdapter(1169, 3, new CharacteristicPoint(96, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1169, 4);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue4 = new CharacteristicDegreeParameterAdapter(1169, 4, new CharacteristicPoint(98, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1169, 5);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue5 = new CharacteristicDegreeParameterAdapter(1169, 5, new CharacteristicPoint(100, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1169, 6);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue6 = new CharacteristicDegreeParameterAdapter(1169, 6, new CharacteristicPoint(102, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1169, 7);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue7 = new CharacteristicDegreeParameterAdapter(1169, 7, new CharacteristicPoint(104, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1169, 8);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue8 = new CharacteristicDegreeParameterAdapter(1169, 8, new CharacteristicPoint(106, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1169, 9);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue9 = new CharacteristicDegreeParameterAdapter(1169, 9, new CharacteristicPoint(108, valueDegree));
          pValue = ParameterManager.GetParameterValue(Connection, 1169, 10);
          valueDegree = ParameterManager.ReadInverterParameter(pValue);
          CharacteristicValue10 = new CharacteristicDegreeParameterAdapter(1169, 10, new CharacteristicPoint(110, valueDegree));
        }
        // Set after either branch, and also when the mode matched neither branch and no adapter
        // was assigned in this call.
        parametersAlreadyRead = true;
      }
      // Fill list
      ControlsList.Add(CharacteristicValue0);
      // Adds the eleven adapters to ControlsList in index order, 0 to 10, on each call, both when
      // they were just read and when they came from the cache.
      ControlsList.Add(CharacteristicValue1);
      ControlsList.Add(CharacteristicValue2);
      ControlsList.Add(CharacteristicValue3);
      ControlsList.Add(CharacteristicValue4);
      ControlsList.Add(CharacteristicValue5);
      ControlsList.Add(CharacteristicValue6);
      ControlsList.Add(CharacteristicValue7);
      ControlsList.Add(CharacteristicValue8);
      ControlsList.Add(CharacteristicValue9);
      ControlsList.Add(CharacteristicValue10);
    }

    /// <summary>
    /// Gets the graph command.
    /// </summary>
    /// <value>The graph command.</value>
    public ICommand GraphCommand
    {
      get
      {
        if (graphCommand == null)
        {
          // The command parameter is ignored. Each run calls OnDrawGraph, which does nothing while
          // DrawChart has no subscribers.
          graphCommand = new RelayCommand(o => OnDrawGraph());
        }
        return graphCommand;
      }
    }

    /// <summary>
    /// Occurs when a new graph should be draw.
    /// </summary>
    public event DrawChartEvent DrawChart;

    /// <summary>
    /// Raises the draw graph event.
    /// </summary>
    protected void OnDrawGraph()
    {
      // With no subscriber the method returns at once and does not read any point, so it does not
      // need the adapters to exist.
      if (DrawChart != null)
      {
        IList<CharacteristicPoint> characteristic = null;
        //array of all points
        List<CharacteristicPoint> pArray = new List<CharacteristicPoint>();
        // Points are collected in index order 0 to 10, which is also ascending x order for both
        // point layouts that ReadFill creates.
        pArray.Add(CharacteristicValue0.Point);
        pArray.Add(CharacteristicValue1.Point);
        pArray.Add(CharacteristicValue2.Point);
        pArray.Add(CharacteristicValue3.Point);
        pArray.Add(CharacteristicValue4.Point);
        pArray.Add(CharacteristicValue5.Point);
        pArray.Add(CharacteristicValue6.Point);
        pArray.Add(CharacteristicValue7.Point);
        pArray.Add(CharacteristicValue8.Point);
        pArray.Add(CharacteristicValue9.Point);
        pArray.Add(CharacteristicValue10.Point);
        characteristic = pArray;
        // The selected mode is passed with the points, so a receiver can tell which of the two x
        // layouts the list uses.
        DrawChart(this, new DrawChartEventArgs(characteristic, SelectedMode));
      }
    }

    /// <summary>
    /// Redoes the constructor's choice of title and then calls RefreshValues on each of the eleven
    /// points. The CultureLanguage setter reaches it only when the culture has changed, and it
    /// needs ReadFill to have created the adapters first.
    /// </summary>
    private void RefreshValues()
    {
      ef.Info("RefreshValues CharacteristicCurveViewModel entered");
      if (SelectedMode == OperatingMode.PMode)
      {
        // Reading the resource again here lets the title follow the new culture, using the same
        // PMode-only rule as the constructor.
        RatedValueTitle = ReactivePowerSettingsWindow.RatedPowerField;
      }
      else
      {
        RatedValueTitle = ReactivePowerSettingsWindow.RatedVoltageField;
      }

      // Each point is refreshed in place, so the adapters in ControlsList and the properties bound
      // to the view stay the same objects.
      CharacteristicValue0.Point.RefreshValues();
      CharacteristicValue1.Point.RefreshValues();
      CharacteristicValue2.Point.RefreshValues();
      CharacteristicValue3.Point.RefreshValues();
      CharacteristicValue4.Point.RefreshValues();
      CharacteristicValue5.Point.RefreshValues();
      CharacteristicValue6.Point.RefreshValues();
      CharacteristicValue7.Point.RefreshValues();
      CharacteristicValue8.Point.RefreshValues();
      CharacteristicValue9.Point.RefreshValues();
      CharacteristicValue10.Point.RefreshValues();

      ef.Info("RefreshValues CharacteristicCurveViewModel exited");
    }
  }
}
