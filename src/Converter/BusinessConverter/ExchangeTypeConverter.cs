/*
 * One-way WPF converter that shows an exchange code as its prompt text from
 * SettleDomainContext.ExchangeDict; a null value gives null, and ConvertBack throws, so bindings
 * must not write back through it.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace PELVORIO.Plugins.SettleDomain.Converter.BusinessConverter
{
    public class ExchangeTypeConverter : IValueConverter
    {
        public object Convert(object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // The first entry whose SubEntry equals value.ToString() wins; a null dictionary
                // or no match returns the original value as it came in.
                var dic = SettleDomainContext.ExchangeDict?.FirstOrDefault(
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
