/*
 * One-way WPF converter that shows a money type code as its prompt text from
 * SettleDomainContext.MoneyTypeDict; a null value gives null, and ConvertBack throws, so bindings
 * must not write back.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace PELVORIO.Plugins.SettleDomain.Converter.BusinessConverter
{
    public class MoneyTypeConverter : IValueConverter
    {
        public object Convert(object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Compares value.ToString() with each SubEntry and takes the first match; a null
                // dictionary or no match hands back the original value untouched.
                var dic = SettleDomainContext.MoneyTypeDict?.FirstOrDefault(
                    i => i.SubEntry == value.ToString());

                if (dic == null)
                {
                    return value;
                }

                return dic.DictPrompt;
            }

            return null;
        }

        public object ConvertBack(object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
