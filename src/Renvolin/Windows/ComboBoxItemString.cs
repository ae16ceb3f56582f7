/*
 * Holds a single string value to be shown as a combo box item.
 */
namespace Renvolin.Windows
{
    public class ComboBoxItemString
    {
        public string ValueString { get; set; }

    }
}
