using System.Collections.Generic;
using Honeywell.SLATE.Common.DataTypes;

namespace Honeywell.SLATE.Common.DataLayer
{
    /// <summary>
    /// The engineering units of the database's SlateUnits.xml.
    /// </summary>
    public static class SlateUnitsDataProvider
    {
        public static SlateUnit DefaultUnit
        {
            get { throw new System.NotImplementedException(); }
        }

        public static IEnumerable<string> UnitsCategories
        {
            get { throw new System.NotImplementedException(); }
        }

        public static SlateUnit GetUnit(uint bacNetCode)
        {
            throw new System.NotImplementedException();
        }

        public static string GetCategory(uint bacNetCode)
        {
            throw new System.NotImplementedException();
        }

        public static IEnumerable<SlateUnit> GetUnits(string category)
        {
            throw new System.NotImplementedException();
        }
    }
}
