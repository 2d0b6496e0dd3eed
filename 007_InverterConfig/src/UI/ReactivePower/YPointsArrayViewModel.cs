/*
 * On each ReadFill, builds the 21 y-point adapters for parameter 1005 (indexes 0 to 20) and
 * registers them in ControlsList. Each adapter is wrapped with a rated-voltage label, and the
 * wrappers are exposed both as one list and split into two lists.
 */
using System.Collections.Generic;
using Business.ParameterAdapters;

namespace InverterConfig.UI.ReactivePower
{
    public class YPointsArrayViewModel : SavingViewModel
    {
        /// <summary>
        /// Number of points; GetRange(11, 10) in FillYPoints needs at least 21.
        /// </summary>
        private const short NR_YPOINTS = 21;

        #region Private Fields

        private List<SavingParameterAdapter> yPoints;
        private List<YPointWrapperViewModel> extendedYPoints;
        private List<YPointWrapperViewModel> extendedYPoints1;
        private List<YPointWrapperViewModel> extendedYPoints2;

        #endregion

        #region Constructor

        /// <summary>
        /// ExtendedYPoints1 and ExtendedYPoints2 stay null until ReadFill runs.
        /// </summary>
        public YPointsArrayViewModel()
        {
            YPoints = new List<SavingParameterAdapter>();
            ExtendedYPoints = new List<YPointWrapperViewModel>();
        }

        #endregion

        #region Public Properties

        public List<SavingParameterAdapter> YPoints
        {
            get
            {
                return yPoints;
            }
            set
            {
                yPoints = value;
                RaisePropertyChanged("YPoints");
            }
        }

        public List<YPointWrapperViewModel> ExtendedYPoints
        {
            get
            {
                return extendedYPoints;
            }
            set
            {
                extendedYPoints = value;
                RaisePropertyChanged("ExtendedYPoints");
            }
        }

        public List<YPointWrapperViewModel> ExtendedYPoints1
        {
            get
            {
                return extendedYPoints1;
            }
            set
            {
                extendedYPoints1 = value;
                RaisePropertyChanged("ExtendedYPoints1");
            }
        }

        public List<YPointWrapperViewModel> ExtendedYPoints2
        {
            get
            {
                return extendedYPoints2;
            }
            set
            {
                extendedYPoints2 = value;
                RaisePropertyChanged("ExtendedYPoints2");
            }
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// The base reading runs first, then the points are rebuilt.
        /// </summary>
        protected override void ReadFill()
        {
            base.ReadFill();
            FillYPoints();
        }

        private void FillYPoints()
        {
            const byte ratedVoltageStart = 90;

            YPoints = new List<SavingParameterAdapter>();
            ExtendedYPoints = new List<YPointWrapperViewModel>();

            // Point i gets RatedVoltage 90 + i, so the labels run from 90 to 110.
            for (byte i = 0; i < NR_YPOINTS; i++)
            {
                SavingParameterAdapter yPoint = new IntParameterAdapter(1005, i);
                YPoints.Add(yPoint);
                ExtendedYPoints.Add(new YPointWrapperViewModel { RatedVoltage = ratedVoltageStart + i, ParameterAdapter = yPoint });
            }

            // The first 11 points (90 to 100) and the last 10 (101 to 110); GetRange copies
            // references, so both halves share the wrappers held in ExtendedYPoints.
            ExtendedYPoints1 = ExtendedYPoints.GetRange(0, 11);
            ExtendedYPoints2 = ExtendedYPoints.GetRange(11, 10);

            // Only the raw adapters go into ControlsList; the wrappers exist for display.
            ControlsList.AddRange(YPoints);
        }
        #endregion
    }
}
