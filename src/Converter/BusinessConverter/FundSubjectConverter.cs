/*
 * Turns a fund-subject code into "prompt(code)" display text by matching it against the SubEntry
 * of items in SettleDomainContext's ShfundSubjectDict and SzfundSubjectDict, with the binding
 * parameter choosing which of them to search.
 */
namespace PELVORIO.Plugins.SettleDomain.Converter.BusinessConverter
{
    using PELVORIO.Framework.Models.LocalStorage;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    /// <summary>
    /// 资金科目
    /// </summary>
    public class FundSubjectConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                UfcDictionaryItem fundSubject = null;
                // With no parameter, ShfundSubjectDict is searched first and SzfundSubjectDict
                // only when that finds nothing. A parameter of "sh" or "sz", in any letter case,
                // limits the search to that one dictionary. Any other parameter searches neither,
                // so the raw value comes back.
                if (parameter == null)
                {
                    fundSubject = SettleDomainContext.ShfundSubjectDict?.FirstOrDefault(i => i.SubEntry == value.ToString());
                    if (fundSubject == null)
                    {
                        fundSubject = SettleDomainContext.SzfundSubjectDict?.FirstOrDefault(i => i.SubEntry == value.ToString());
                    }
                }
                else if (parameter.ToString().ToLower().Equals("sh"))
                {
                    fundSubject = SettleDomainContext.ShfundSubjectDict?.FirstOrDefault(i => i.SubEntry == value.ToString());
                }
                else if (parameter.ToString().ToLower().Equals("sz"))
                {
                    fundSubject = SettleDomainContext.SzfundSubjectDict?.FirstOrDefault(i => i.SubEntry == value.ToString());
                }
                // Also reached when the searched dictionary is null, because ?. then yields null
                // instead of throwing.
                if (fundSubject == null)
                    return value;
                // For example, value 1001 matching an item whose DictPrompt is P gives "P(1001)".
                return $"{fundSubject.DictPrompt}({value.ToString()})";

            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a binding that writes back through this converter throws.
            throw new NotSupportedException();
        }
    }
}
