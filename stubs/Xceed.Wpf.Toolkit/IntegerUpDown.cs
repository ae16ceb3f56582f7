// Stand-in for the Xceed WPF toolkit (Extended.Wpf.Toolkit, not served here): an up-down box for
// whole numbers.
using System.Globalization;
using System.Windows.Markup;
using Xceed.Wpf.Toolkit.Primitives;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : UpDownBase<int?>
    {
        protected override int? Parse(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value) ? value : (int?)null;
        }

        protected override int? Step(int? value, int direction)
        {
            return (value ?? 0) + direction;
        }
    }
}
