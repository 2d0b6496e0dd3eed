/*
 * Supplies a parameterless linear interpolation graph view model built from fixed sample values.
 */
using InverterConfig.ViewModels;

namespace InverterConfig.ViewModelMocks
{
    public class LinearInterpolationGraphViewModelMock : LinearInterpolationGraphWindowViewModel
    {
        public LinearInterpolationGraphViewModelMock()
            : base(5, 4, -4, -5, 10, 0)
        {
        }
    }
}
