/*
 * Prepares the plotting data for a chart window whose horizontal axis runs from minus to plus qmax
 * and whose vertical axis is centred on the nominal voltage. The constructor does all the work in
 * one pass. It derives a symmetric voltage range from the four given voltages, widens both axes by
 * fixed factors, then builds small GraphPoint collections for the boundary lines, labels, arrow
 * tips and the left end of the axis. Each public property stores its value and raises a change
 * notification through RaisePropertyChanged, so a bound view can pick up the values. The point
 * collections are computed once, from the constructor arguments, and are not rebuilt when scalar
 * properties change later.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using InverterConfig.Helpers;

namespace InverterConfig.ViewModels
{
    public class GraphWindowViewModel : MelriTroViewModelBase
    {
        /// <summary>
        /// Order matters here: MaxY, MinY and MaxX must hold their final values before the point
        /// collections below read them, so the range computation comes first.
        /// </summary>
        public GraphWindowViewModel(double v2s, double v1s, double v1i, double v2i, double qmax, double nominalVoltage)
        {
            // nominalVoltage is included so the raw maximum is never below it and the raw minimum
            // never above it, which keeps both deviations in the next step non-negative.
            var vs = new[] { v2s, v1s, v1i, v2i, nominalVoltage };
            NominalVoltage = nominalVoltage;

            MaxY = vs.Max();
            MinY = vs.Min();

            // Takes the larger distance from nominal on either side, so the vertical range comes
            // out symmetric. Example: nominal 230 with voltages 250, 240, 220 and 200 gives max
            // 250 and min 200, deviations 20 and 30, so 30 is used.
            var absStretchFactorY = Math.Max(Math.Abs(MaxY - NominalVoltage), Math.Abs(NominalVoltage - MinY));

            // Continuing the example, MaxY = 230 + 1.05 * 30 = 261.5 and MinY = 230 - 31.5 =
            // 198.5. If every voltage equals the nominal, both bounds collapse onto the nominal
            // voltage.
            MaxY = NominalVoltage + yStretchPercent * absStretchFactorY;
            MinY = NominalVoltage - yStretchPercent * absStretchFactorY;
            // The horizontal span is symmetric, with Qmin mirroring qmax.
            Qmin = -qmax;
            Qmax = qmax;
            MaxX = qmax;
            // Adds 20% headroom beyond Qmax, so qmax 100 gives MaxX 120. MaxX is assigned twice,
            // and the value that stays is the stretched one.
            MaxX = MaxX * xStretchPercent;


            // The raw voltages are stored unchanged; only the axis bounds are stretched.
            V2s = v2s;
            V1s = v1s;
            V1i = v1i;
            V2i = v2i;

            // Vertical segment at Qmax running from the nominal voltage down to the stretched
            // lower bound, so it depends on MinY as computed above.
            QmaxLinePoints = new ObservableCollection<GraphPoint>
            {
                new GraphPoint {Argument = Qmax, Value = NominalVoltage},
                new GraphPoint {Argument = Qmax, Value = MinY}
            };
            // Mirror segment at Qmin running from the nominal voltage up to the stretched upper
            // bound MaxY.
            QminLinePoints = new ObservableCollection<GraphPoint>
            {
                new GraphPoint {Argument = Qmin, Value = NominalVoltage},
                new GraphPoint {Argument = Qmin, Value = MaxY}
            };

            // Single-point collections act as anchors at the nominal voltage level on each Q
            // boundary.
            QmaxLabelPoint = new ObservableCollection<GraphPoint>
            {
                new GraphPoint {Argument = Qmax, Value = NominalVoltage}
            };
            QminLabelPoint = new ObservableCollection<GraphPoint>
            {
                new GraphPoint {Argument = Qmin, Value = NominalVoltage}
            };

            // Each voltage anchor sits at Argument 0, on the vertical axis, at its unstretched
            // value.
            V2sLabelPoint = new ObservableCollection<GraphPoint>
            {
                new GraphPoint {Argument = 0, Value = V2s}
            };
            V1sLabelPoint = new ObservableCollection<GraphPoint>
            {
                new GraphPoint {Argument = 0, Value = V1s}
            };
            V1iLabelPoint = new ObservableCollection<GraphPoint>
            {
                new GraphPoint {Argument = 0, Value = V1i}
            };
            V2iLabelPoint = new ObservableCollection<GraphPoint>
            {
                new GraphPoint {Argument = 0, Value = V2i}
            };


            // Arrow tips mark the ends of the axes: the horizontal one at the stretched MaxX on
            // the nominal line, the vertical one at the stretched MaxY.
            XarrowtipPoint = new ObservableCollection<GraphPoint>
            {
                new GraphPoint {Argument = MaxX, Value = NominalVoltage}
            };
            YarrowtipPoint = new ObservableCollection<GraphPoint>
            {
                new GraphPoint {Argument = 0, Value = MaxY}
            };

            // Left end of the horizontal axis, mirroring MaxX; with qmax 100 it sits at -120.
            LeftPoint = new ObservableCollection<GraphPoint>
            {
                new GraphPoint {Argument = -MaxX, Value = NominalVoltage}
            };
        }

        #region Fields
        /// <summary>
        /// Multiplier on the largest voltage deviation from nominal, giving a 5% vertical margin on
        /// each side.
        /// </summary>
        private const double yStretchPercent = 1.05;
        /// <summary>
        /// Multiplier on qmax for the end of the horizontal axis, giving a 20% margin beyond the
        /// boundary lines.
        /// </summary>
        private const double xStretchPercent = 1.2;
        private string windowTitle;

        private ObservableCollection<GraphPoint> graphLinePoints;
        private ObservableCollection<GraphPoint> qminLinePoints;
        private ObservableCollection<GraphPoint> qmaxLinePoints;
        private ObservableCollection<GraphPoint> qminLabelPoint;
        private ObservableCollection<GraphPoint> qmaxLabelPoint;

        private ObservableCollection<GraphPoint> v2sLabelPoint;
        private ObservableCollection<GraphPoint> v1sLabelPoint;

        private ObservableCollection<GraphPoint> v1iLabelPoint;
        private ObservableCollection<GraphPoint> v2iLabelPoint;

        private ObservableCollection<GraphPoint> xarrowtipPoint;
        private ObservableCollection<GraphPoint> yarrowtipPoint;

        private ObservableCollection<GraphPoint> leftPoint;

        private double maxX;
        private double maxY;
        private double minY;
        private double qmin;
        private double qmax;

        private double v2s;
        private double v1s;
        private double v1i;
        private double v2i;
        #endregion

        #region Public Properties
        /// <summary>
        /// Every setter in this class follows the same pattern. It stores the value and raises a
        /// notification with the property name as a literal string, without comparing to the old
        /// value. As a result, each assignment notifies even when the value is unchanged, and a
        /// renamed property needs its string updated too.
        /// </summary>
        public string WindowTitle
        {
            get { return windowTitle; }
            set
            {
                windowTitle = value;
                RaisePropertyChanged("WindowTitle");
            }
        }

        public ObservableCollection<GraphPoint> GraphLinePoints
        {
            get { return graphLinePoints; }
            set
            {
                graphLinePoints = value;
                RaisePropertyChanged("GraphLinePoints");
            }
        }

        public ObservableCollection<GraphPoint> QminLinePoints
        {
            get { return qminLinePoints; }
            set
            {
                qminLinePoints = value;
                RaisePropertyChanged("QminLinePoints");
            }
        }
        public ObservableCollection<GraphPoint> QmaxLinePoints
        {
            get { return qmaxLinePoints; }
            set
            {
                qmaxLinePoints = value;
                RaisePropertyChanged("QmaxLinePoints");
            }
        }
        public ObservableCollection<GraphPoint> QminLabelPoint
        {
            get { return qminLabelPoint; }
            set
            {
                qminLabelPoint = value;
                RaisePropertyChanged("QminLabelPoint");   
            }
        }
        public ObservableCollection<GraphPoint> QmaxLabelPoint
        {
            get { return qmaxLabelPoint; }
            set
            {
                qmaxLabelPoint = value;
                RaisePropertyChanged("QmaxLabelPoint");
            }
        }

        public ObservableCollection<GraphPoint> V2sLabelPoint
        {
            get { return v2sLabelPoint; }
            set
            {
                v2sLabelPoint = value;
                RaisePropertyChanged("V2sLabelPoint");
            }
        }
        public ObservableCollection<GraphPoint> V1sLabelPoint
        {
            get { return v1sLabelPoint; }
            set
            {
                v1sLabelPoint = value;
                RaisePropertyChanged("V1sLabelPoint");
            }
        }

        public ObservableCollection<GraphPoint> V1iLabelPoint
        {
            get { return v1iLabelPoint; }
            set
            {
                v1iLabelPoint = value;
                RaisePropertyChanged("V1iLabelPoint");
            }
        }
        public ObservableCollection<GraphPoint> V2iLabelPoint
        {
            get { return v2iLabelPoint; }
            set
            {
                v2iLabelPoint = value;
                RaisePropertyChanged("V2iLabelPoint");
            }
        }

        public ObservableCollection<GraphPoint> XarrowtipPoint
        {
            get { return xarrowtipPoint; }
            set
            {
                xarrowtipPoint = value;
                RaisePropertyChanged("XarrowtipPoint");
            }
        }
        public ObservableCollection<GraphPoint> YarrowtipPoint
        {
            get { return yarrowtipPoint; }
            set
            {
                yarrowtipPoint = value;
                RaisePropertyChanged("YarrowtipPoint");
            }
        }

        public ObservableCollection<GraphPoint> LeftPoint
        {
            get { return leftPoint; }
            set
            {
                leftPoint = value;
                RaisePropertyChanged("LeftPoint");
            }
        }
        #endregion
        /// <summary>
        /// Holds the stretched horizontal extent, not qmax itself; Qmax keeps the unstretched
        /// value.
        /// </summary>
        public double MaxX
        {
            get
            {
                return maxX;
            }
            set
            {
                maxX = value;
                RaisePropertyChanged("MaxX");
            }
        }

        /// <summary>
        /// MaxY and MinY hold the stretched, nominal-centred bounds rather than the raw extremes of
        /// the input voltages.
        /// </summary>
        public double MaxY
        {
            get { return maxY; }
            set
            {
                maxY = value;
                RaisePropertyChanged("MaxY");
            }
        }

        public double MinY
        {
            get { return minY; }
            set
            {
                minY = value;
                RaisePropertyChanged("MinY");
            }
        }

        /// <summary>
        /// Qmin and Qmax are the unstretched boundary positions used for the vertical segments and
        /// their labels.
        /// </summary>
        public double Qmin
        {
            get { return qmin; }
            set
            {
                qmin = value;
                RaisePropertyChanged("Qmin");
            }
        }
        public double Qmax
        {
            get { return qmax; }
            set
            {
                qmax = value;
                RaisePropertyChanged("Qmax");
            }
        }

        /// <summary>
        /// V2s, V1s, V1i and V2i keep the constructor's voltages as given; assigning them later
        /// does not move the label points built from them.
        /// </summary>
        public double V2s
        {
            get { return v2s; }
            set
            {
                v2s = value;
                RaisePropertyChanged("V2s");
            }
        }
        public double V1s
        {
            get { return v1s; }
            set
            {
                v1s = value;
                RaisePropertyChanged("V1s");
            }
        }

        public double V1i
        {
            get { return v1i; }
            set
            {
                v1i = value;
                RaisePropertyChanged("V1i");
            }
        }
        public double V2i
        {
            get { return v2i; }
            set
            {
                v2i = value;
                RaisePropertyChanged("V2i");
            }
        }
    }
}
