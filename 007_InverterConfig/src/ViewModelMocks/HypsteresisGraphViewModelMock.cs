/*
 * Supplies a parameterless hysteresis graph view model built from fixed sample values.
 */
using InverterConfig.ViewModels;

namespace InverterConfig.ViewModelMocks
{
    public class HypsteresisGraphViewModelMock : HysteresisGraphWindowViewModel
    {
        public HypsteresisGraphViewModelMock()
            : base(228, 227, 229.9, 229.8, 0.4, 230)
        {
        }
    }
}
