using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Honeywell.SLATE.Common.DataTypes;

namespace Honeywell.SLATE.Common.DataLayer
{
    /// <summary>
    /// The engineering units of the database's SlateUnits.xml, as the device load hands the file over.
    /// </summary>
    public static class SlateUnitsDataProvider
    {
        private static XmlDocument document;
        private static List<SlateUnit> units;

        /// <summary>
        /// The units of the file, read when first asked for, so that a build step never reads them.
        /// </summary>
        internal static List<SlateUnit> Units
        {
            get
            {
                return units ?? (units = (document?.SelectNodes("/doc/data/Unit").Cast<XmlNode>() ?? new XmlNode[0]).Select(node => new SlateUnit
                {
                    BacNetCode = Convert.ToUInt32(node["U_BACnetCode"].InnerText),
                    Name = node["U_Name"].InnerText,
                    ShortName = node["U_ShortName"].InnerText,
                    Category = node["U_Category"].InnerText
                }).ToList());
            }
        }

        /// <summary>
        /// VAL-float, the unit that the older program shows for no units ("256" or "0") and for an unknown code.
        /// </summary>
        public static SlateUnit DefaultUnit
        {
            get { return Units.FirstOrDefault(u => u.Name == "VAL-float"); }
        }

        /// <summary>
        /// The categories once each, in the order they first come in the file.
        /// </summary>
        public static IEnumerable<string> UnitsCategories
        {
            get { return Units.Select(u => u.Category).Distinct(); }
        }

        public static SlateUnit GetUnit(uint bacNetCode)
        {
            return Units.FirstOrDefault(u => u.BacNetCode == bacNetCode) ?? DefaultUnit;
        }

        public static string GetCategory(uint bacNetCode)
        {
            return GetUnit(bacNetCode)?.Category;
        }

        public static IEnumerable<SlateUnit> GetUnits(string category)
        {
            return Units.Where(u => u.Category == category);
        }

        /// <summary>
        /// Takes the loaded SlateUnits.xml (/doc/data/Unit).
        /// </summary>
        internal static void Load(XmlDocument doc)
        {
            document = doc;
            units = null;
        }
    }
}
