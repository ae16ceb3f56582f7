/*
 * Converts between a long flag stored as 0 or 1 and a bool for WPF bindings. Convert returns true
 * only for 1 and treats null, 0 and every other long as false, while ConvertBack maps true to 1
 * and false or null to 0. Both unbox directly, so a boxed value of another type, such as an int,
 * throws InvalidCastException.
 */
using System;
using System.Windows.Data;
using System.Windows;
using Renvolin.Data;
using Newtonsoft.Json;
using Renvolin.Database;
using Renvolin.Utilities;
using Renvolin.ConfigurationNS;

namespace Renvolin.Windows
{
    public class BoolToNullableLong : IValueConverter
    {
        public BoolToNullableLong() : base() { 
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                value = (long)0;
            }
            if((long) value == 1) { 
                return true;
            }
            if((long)value == 0) { 
                return false;
            }
            
            return false;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(value == null) { 
                return (long) 0;
            }

            if((bool)value) { 
                return (long)1;
            }

            return (long)0;
        }
    }
}
