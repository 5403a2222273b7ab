/*
 * XML layout for custom flow columns: a FlowCustomField root holds repeated Item elements, each
 * read into a ColumnModel.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    [XmlRoot("FlowCustomField")]
    public class FlowCustomField
    {
        [XmlElement("Item", typeof(ColumnModel))]
        public List<ColumnModel> Items { get; set; }
    }
    public class ColumnModel
    {
        [XmlAttribute("Field")]
        public string ColumnField { get; set; }

        [XmlAttribute("Name")]
        public string ColumnName { get; set; }

        [XmlAttribute("Width")]
        public double ColumnWidth { get; set; }

        /// <summary>
        /// Each repeated FlowId child element of an Item fills one array entry.
        /// </summary>
        [XmlElement("FlowId")]
        public string[] FlowIds { get; set; }


    }
}
