// Stand-in for the Xceed WPF toolkit (Extended.Wpf.Toolkit, not served here): an up-down box for
// decimal numbers.
using System.Globalization;
using Xceed.Wpf.Toolkit.Primitives;

namespace Xceed.Wpf.Toolkit
{
    public class DoubleUpDown : UpDownBase<double?>
    {
        protected override double? Parse(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : (double?)null;
        }

        protected override double? Step(double? value, int direction)
        {
            return (value ?? 0) + direction;
        }
    }
}
