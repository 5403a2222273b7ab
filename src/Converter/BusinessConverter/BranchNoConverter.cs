/*
 * One-way WPF converter that shows a branch code as its prompt text from
 * SettleDomainContext.BranchDict; a null value gives null, and ConvertBack throws, so bindings
 * must not write back through it.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace PELVORIO.Plugins.SettleDomain.Converter.BusinessConverter
{
    public class BranchNoConverter : IValueConverter
    {
        public object Convert(object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Matches value.ToString() against SubEntry and takes the first hit; a missing
                // dictionary or no match returns the original value unchanged.
                var dic = SettleDomainContext.BranchDict?.FirstOrDefault(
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
