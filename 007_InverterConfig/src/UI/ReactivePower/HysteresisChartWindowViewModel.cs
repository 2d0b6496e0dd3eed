/*
 * Turns the seven values of a HysteresisChartArguments into DevExpress SeriesPoint collections for
 * a hysteresis chart. The constructor stores the arguments, creates all six collections, fills the
 * two step lines, and then fills the four arrow-mark sets and the label flags. Every fill method
 * reads ChartArguments and only appends to an existing collection, so that order is required, and
 * a null argument object fails on the first fill. X arguments are strings built from the
 * thresholds; y values come from Low, Neutral and High. Nothing is recomputed later.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Business.ParameterAdapters;
using DevExpress.Xpf.Charts;
using System.Collections.Generic;
using System.Linq;

namespace InverterConfig.UI.ReactivePower
{
    public class HysteresisChartWindowViewModel : InverterConfigViewModelBase
    {
        /// <summary>
        /// Inner step line from "90" to "110", changing level at the larger low threshold and the
        /// smaller high threshold.
        /// </summary>
        private ObservableCollection<SeriesPoint> graphLinePoints;
        /// <summary>
        /// Outer step line with four points, changing level at the smaller low threshold and the
        /// larger high threshold.
        /// </summary>
        private ObservableCollection<SeriesPoint> graphLinePoints2;
        /// <summary>
        /// Each arrow collection gets exactly two points: either at the midpoint of a threshold
        /// pair or halfway between two levels.
        /// </summary>
        private ObservableCollection<SeriesPoint> forwardArrows;
        private ObservableCollection<SeriesPoint> reverseArrows;
        private ObservableCollection<SeriesPoint> upArrows;
        private ObservableCollection<SeriesPoint> downArrows;
        /// <summary>
        /// Visibility flags, set once by InitLabels during construction.
        /// </summary>
        private bool ninetyPercentVisible;
        private bool hundredPercentVisible;
        private bool hundredAndTenPercentVisible;

        /// <summary>
        /// The collections must exist before the Init calls, because those methods only Add to
        /// them.
        /// </summary>
        public HysteresisChartWindowViewModel(HysteresisChartArguments hca)
        {
            ChartArguments = hca;
            GraphLinePoints = new ObservableCollection<SeriesPoint>();
            GraphLinePoints2 = new ObservableCollection<SeriesPoint>();
            ForwardArrows = new ObservableCollection<SeriesPoint>();
            ReverseArrows = new ObservableCollection<SeriesPoint>();
            UpArrows = new ObservableCollection<SeriesPoint>();
            DownArrows = new ObservableCollection<SeriesPoint>();
            InitAllLinePointsFromChartArguments();
            InitChartMarkPointsFromChartArguments();
        }
        #region Properties

        /// <summary>
        /// Replacing this after construction leaves the already built points unchanged.
        /// </summary>
        public HysteresisChartArguments ChartArguments { get; set; }

        public ObservableCollection<SeriesPoint> GraphLinePoints
        {
            get { return graphLinePoints; }
            set
            {
                graphLinePoints = value;
                RaisePropertyChanged("GraphLinePoints");
            }
        }

        public ObservableCollection<SeriesPoint> GraphLinePoints2
        {
            get { return graphLinePoints2; }
            set
            {
                graphLinePoints2 = value;
                RaisePropertyChanged("GraphLinePoints2");
            }
        }

        public ObservableCollection<SeriesPoint> ForwardArrows
        {
            get { return forwardArrows; }
            set
            {
                forwardArrows = value;
                RaisePropertyChanged("ForwardArrows");
            }
        }

        public ObservableCollection<SeriesPoint> ReverseArrows
        {
            get { return reverseArrows; }
            set
            {
                reverseArrows = value;
                RaisePropertyChanged("ReverseArrows");
            }
        }

        public ObservableCollection<SeriesPoint> UpArrows
        {
            get { return upArrows; }
            set
            {
                upArrows = value;
                RaisePropertyChanged("UpArrows");
            }
        }

        public ObservableCollection<SeriesPoint> DownArrows
        {
            get { return downArrows; }
            set
            {
                downArrows = value;
                RaisePropertyChanged("DownArrows");
            }
        }

        public bool NinetyPercentVisible
        {
            get { return ninetyPercentVisible; }
            set
            {
                ninetyPercentVisible = value;
                RaisePropertyChanged("NinetyPercentVisible");
            }
        }

        public bool HundredPercentVisible
        {
            get { return hundredPercentVisible; }
            set
            {
                hundredPercentVisible = value;
                RaisePropertyChanged("HundredPercentVisible");
            }
        }

        public bool HundredAndTenPercentVisible
        {
            get { return hundredAndTenPercentVisible; }
            set
            {
                hundredAndTenPercentVisible = value;
                RaisePropertyChanged("HundredAndTenPercentVisible");
            }
        }
        #endregion

        #region public functions

        #endregion

        #region private functions

        /// <summary>
        /// Initializes both GRAPHLINEPOINTS collections from the Hysteresis Chart Arguments.
        /// </summary>
        private void InitAllLinePointsFromChartArguments()
        {
            InitGraphLinePointsFromChartArguments();
            InitGraphLinePoints2FromChartArguments();
        }
        /// <summary>
        /// Initializes the arrow mark collections from the Hysteresis Chart Arguments.
        /// </summary>
        private void InitChartMarkPointsFromChartArguments()
        {
            InitForwardMarkPoints();
            InitReverseMarkPoints();
            InitUpMarkPoints();
            InitDownMarkPoints();
            InitLabels();
        }

        private void InitLabels()
        {
            var thresholdList = new List<uint>{ChartArguments.LowValueOnTreshold,ChartArguments.LowValueOffTreshold,ChartArguments.HighValueOffTreshold,ChartArguments.HighValueOnTreshold};
            // Compares text, so a threshold of exactly 90 turns this flag false. With LowOn 90,
            // only NinetyPercentVisible becomes false and the other two stay true.
            NinetyPercentVisible = !thresholdList.Any(x => x.ToString().Equals("90"));
            HundredPercentVisible = !thresholdList.Any(x => x.ToString().Equals("100"));
            HundredAndTenPercentVisible = !thresholdList.Any(x => x.ToString().Equals("110"));
        }

        private void InitGraphLinePointsFromChartArguments()
        {
            // Max of the low pair and min of the high pair pick the thresholds nearer the middle.
            // Example: LowOn 93, LowOff 95, HighOn 107, HighOff 105, Low −10, Neutral 0, High 10
            // gives lowestOnValue 95 and highestOnValue 105. The path is then (90,−10), (95,−10),
            // (95,0), (105,0), (105,10), (110,10). Each threshold appears twice with different
            // values, so the line steps vertically there.
            uint lowestOnValue = Math.Max(ChartArguments.LowValueOnTreshold, ChartArguments.LowValueOffTreshold);
            uint highestOnValue = Math.Min(ChartArguments.HighValueOnTreshold, ChartArguments.HighValueOffTreshold);
            GraphLinePoints.Add(new SeriesPoint { Argument = "90", Value = ChartArguments.LowValue });
            GraphLinePoints.Add(new SeriesPoint { Argument = lowestOnValue.ToString(), Value = ChartArguments.LowValue });
            GraphLinePoints.Add(new SeriesPoint { Argument = lowestOnValue.ToString(), Value = ChartArguments.NeutralValue });
            GraphLinePoints.Add(new SeriesPoint { Argument = highestOnValue.ToString(), Value = ChartArguments.NeutralValue });
            GraphLinePoints.Add(new SeriesPoint { Argument = highestOnValue.ToString(), Value = ChartArguments.HighValue });
            GraphLinePoints.Add(new SeriesPoint { Argument = "110", Value = ChartArguments.HighValue });
        }

        private void InitGraphLinePoints2FromChartArguments()
        {
            // With the same example, lowestOffValue 93 and highestOffValue 107 give (93,−10),
            // (93,0), (107,0), (107,10). If both members of a pair are equal, both lines step at
            // the same argument.
            uint lowestOffValue = Math.Min(ChartArguments.LowValueOnTreshold, ChartArguments.LowValueOffTreshold);
            uint highestOffValue = Math.Max(ChartArguments.HighValueOnTreshold, ChartArguments.HighValueOffTreshold);
            GraphLinePoints2.Add(new SeriesPoint { Argument = lowestOffValue.ToString(), Value = ChartArguments.LowValue });
            GraphLinePoints2.Add(new SeriesPoint { Argument = lowestOffValue.ToString(), Value = ChartArguments.NeutralValue });
            GraphLinePoints2.Add(new SeriesPoint { Argument = highestOffValue.ToString(), Value = ChartArguments.NeutralValue });
            GraphLinePoints2.Add(new SeriesPoint { Argument = highestOffValue.ToString(), Value = ChartArguments.HighValue });
        }


        /// <summary>
        /// Casting to long before subtracting keeps an On below Off from wrapping. HighOn 107 and
        /// HighOff 105 give 105 + 2/2 = 106; swapped, they give 107 + (−2)/2 = 106. Plain uint
        /// subtraction of 105 − 107 would wrap to 4294967294.
        /// </summary>
        private void InitForwardMarkPoints()
        {
            // High value
            var argumentFirstValue = ChartArguments.HighValueOffTreshold + (((long)ChartArguments.HighValueOnTreshold-ChartArguments.HighValueOffTreshold)/2d);
            // InvariantCulture writes a half midpoint such as 105.5 with a dot whatever the
            // current culture. The step-line points use plain integer ToString.
            ForwardArrows.Add(new SeriesPoint { Argument = argumentFirstValue.ToString(CultureInfo.InvariantCulture), Value = ChartArguments.NeutralValue});

            // Low value
            var argumentSecondValue = ChartArguments.LowValueOnTreshold + (((long)ChartArguments.LowValueOffTreshold - ChartArguments.LowValueOnTreshold) / 2d);
            ForwardArrows.Add(new SeriesPoint { Argument = argumentSecondValue.ToString(CultureInfo.InvariantCulture), Value = ChartArguments.LowValue });
        }
        /// <summary>
        /// Same two midpoints as InitForwardMarkPoints, but the levels are swapped: the low-pair
        /// midpoint sits on Neutral and the high-pair midpoint sits on High.
        /// </summary>
        private void InitReverseMarkPoints()
        {
            // Low value
            var argumentFirstValue = ChartArguments.LowValueOnTreshold + (((long)ChartArguments.LowValueOffTreshold - ChartArguments.LowValueOnTreshold) / 2d);
            ReverseArrows.Add(new SeriesPoint { Argument = argumentFirstValue.ToString(CultureInfo.InvariantCulture), Value = ChartArguments.NeutralValue});

            // High value
            var argumentSecondValue = ChartArguments.HighValueOffTreshold + (((long)ChartArguments.HighValueOnTreshold-ChartArguments.HighValueOffTreshold)/2d);
            ReverseArrows.Add(new SeriesPoint { Argument = argumentSecondValue.ToString(CultureInfo.InvariantCulture), Value = ChartArguments.HighValue});
        }
        /// <summary>
        /// Both arrows sit halfway between two levels: Low −10, Neutral 0, High 10 give −10 + 10/2
        /// = −5 and 0 + 10/2 = 5. Up arrows stand at LowOff and HighOn (95 and 107 in the example
        /// above).
        /// </summary>
        private void InitUpMarkPoints()
        {
            /*
             * First calculate the y-value,
             */
            // first value
            var yValueFirstArrow = ChartArguments.LowValue + ((ChartArguments.NeutralValue - ChartArguments.LowValue)/2d);

            // second value
            var yValueSecondArrow = ChartArguments.NeutralValue + ((ChartArguments.HighValue - ChartArguments.NeutralValue)/2d);
            UpArrows.Add(new SeriesPoint {Argument = ChartArguments.LowValueOffTreshold.ToString(CultureInfo.InvariantCulture), Value = yValueFirstArrow});
            UpArrows.Add(new SeriesPoint {Argument = ChartArguments.HighValueOnTreshold.ToString(CultureInfo.InvariantCulture), Value = yValueSecondArrow});
        }
        /// <summary>
        /// Same y values as InitUpMarkPoints; only the x arguments differ, here LowOn and HighOff
        /// (93 and 105 in the example).
        /// </summary>
        private void InitDownMarkPoints()
        {
            /*
             * First calculate the y-value,
             */
            // first value
            var yValueFirstArrow = ChartArguments.LowValue + ((ChartArguments.NeutralValue - ChartArguments.LowValue)/2d);

            // second value
            var yValueSecondArrow = ChartArguments.NeutralValue + ((ChartArguments.HighValue - ChartArguments.NeutralValue)/2d);
            DownArrows.Add(new SeriesPoint {Argument = ChartArguments.LowValueOnTreshold.ToString(CultureInfo.InvariantCulture), Value = yValueFirstArrow});
            DownArrows.Add(new SeriesPoint {Argument = ChartArguments.HighValueOffTreshold.ToString(CultureInfo.InvariantCulture), Value = yValueSecondArrow});
        }
        #endregion
    }
}
