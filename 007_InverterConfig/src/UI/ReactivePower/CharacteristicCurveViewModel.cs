/*
 * Builds an eleven-point characteristic curve from one device parameter and offers the two
 * characteristic-type choices for a combo box. Each ReadFill first lets the base class read. It
 * then creates one ShortParameterAdapter per index 0 to 10 of CharacteristicPNU and pairs each
 * with a PhaseShiftWrapperViewModel that carries its computed x-axis rated value. Finally it
 * appends the adapters to the inherited ControlsList. CharacteristicPNU, RatedValueBase and
 * RatedValueIncrement are read only at that moment, so they must be set before ReadFill runs.
 */
using System;
using System.Collections.Generic;
using Business;
using Business.Enums;
using Business.ParameterAdapters;
using InverterConfig.Helpers;
using Business.Passwords;

namespace InverterConfig.UI.ReactivePower
{
    public class CharacteristicCurveViewModel : SavingViewModel
    {
        /*
         * X axis: Active power
         * Y axis: tan φ
         */
        #region fields

        private const short NR_YPOINTS = 10;
        private string ratedValueTitle;
        private List<SavingParameterAdapter> yPoints;
        /// <summary>
        /// Entry i wraps the same adapter instance that yPoints holds at index i.
        /// </summary>
        private List<PhaseShiftWrapperViewModel> extendedYPoints;

        #endregion

        #region protected members

        #endregion

        #region public members
        /// <summary>
        /// Both lists start empty; FillYPoints makes them anew on every read.
        /// </summary>
        public CharacteristicCurveViewModel()
        {
            YPoints = new List<SavingParameterAdapter>();
            ExtendedYPoints = new List<PhaseShiftWrapperViewModel>();
        }
        #region Properties

        /// <summary>
        /// Computed on every get, so each read builds a fresh two-entry dictionary rather than
        /// returning a stored one.
        /// </summary>
        public IDictionary<bool, string> TypeComboBoxItems
        {
            get { return GetCharacteristicTypeNamePairs(); }
        }
        /// <summary>
        /// With RatedValueIncrement this sets each wrapper's x value: point i gets RatedValueBase +
        /// i × RatedValueIncrement.
        /// </summary>
        public int RatedValueBase { get; set; }
        public int RatedValueIncrement { get; set; }
        public ushort CharacteristicPNU { get; set; }
        public string RatedValueTitle
        {
            get { return ratedValueTitle; }
            set
            {
                ratedValueTitle = value;
                RaisePropertyChanged("RatedValueTitle");
            }
        }
        public List<SavingParameterAdapter> YPoints
        {
            get { return yPoints; }
            set
            {
                yPoints = value;
                RaisePropertyChanged("YPoints");
            }
        }
        
        public List<PhaseShiftWrapperViewModel> ExtendedYPoints
        {
            get { return extendedYPoints; }
            set
            {
                extendedYPoints = value;
                RaisePropertyChanged("ExtendedYPoints");
            }
        }
        #endregion

        #region public functions

        protected override void ReadFill()
        {
            base.ReadFill();
            FillYPoints();
        }

        /// <summary>
        /// Fills in the YPoints list, as well as the extended ypoints list with corresponding x axis value.
        /// When YPoints are changed, the extendedYPoints are also automatically updated.
        /// </summary>
        void FillYPoints()
        {
            // Fresh lists go through the setters so views get PropertyChanged; List<T> itself
            // raises no change events when items are added.
            YPoints = new List<SavingParameterAdapter>();
            ExtendedYPoints = new List<PhaseShiftWrapperViewModel>();
            // The <= bound gives 11 points, indices 0 through 10. With base 0 and increment 10,
            // their rated values are 0, 10, 20, … 100.
            for (ushort i = 0; i <= NR_YPOINTS; i++)
            {
                var param = new ShortParameterAdapter(CharacteristicPNU,i);
                YPoints.Add(param);
                ExtendedYPoints.Add(new PhaseShiftWrapperViewModel(param)
                {
                    RatedValue = RatedValueBase + (i*RatedValueIncrement)
                });
            }
            // Only the adapters are registered; the wrappers reuse those same adapter objects.
            ControlsList.AddRange(YPoints);
        }

        private static IDictionary<bool, string> GetCharacteristicTypeNamePairs()
        {
            IDictionary<bool, string> characteristicTypeStateNamePair = new Dictionary<bool, string>();

            // Enum members other than lagging and leading add nothing. Dictionary.Add throws on a
            // repeated key, so each of those two cases may be reached only once.
            foreach (int i in Enum.GetValues(typeof(CharacteristicType)))
            {
                switch (i)
                {
                    case (int)CharacteristicType.CHARACT_LAGGING:
                        characteristicTypeStateNamePair.Add(false, Resources.MainWindow.CharacteristicTypeLagging);
                        break;
                    case (int)CharacteristicType.CHARACT_LEADING:
                        characteristicTypeStateNamePair.Add(true, Resources.MainWindow.CharacteristicTypeLeading);
                        break;
                }
            }

            return characteristicTypeStateNamePair;
        }



        #endregion

        #region private functions 

        #endregion

        #endregion
    }
}
