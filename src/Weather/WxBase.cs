/*
 * A weather quantity stored as one number and shown in a chosen unit. m_unitStrs and
 * m_cnvDelegates are parallel arrays indexed by the unit number. SetValue selects the unit and
 * converts the reading through From, and TextandUnit converts back through To. Text yields a
 * template with "#" where the number goes, and TextandUnit fills it in, or shows a lookup text or
 * the no-data string instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Alvatec.InfiniteRunway.Weather
{
    [Serializable]
    public class WxBase
    {
        protected string[] m_unitStrs;
        protected Conversion[] m_cnvDelegates;

        protected double m_value;
        protected int m_unit;

        protected string m_noDataStr;

        protected string m_fmtStr;
        protected string[] m_fmtArray;
        /// <summary>
        /// Keyed by the exact stored value, before any conversion, so an entry matches only that
        /// double.
        /// </summary>
        protected Dictionary<double, string> m_lookup;

        public WxBase(string[] unitStrs, Conversion[] cnvDelegates)
        {
            m_unitStrs = unitStrs;
            m_cnvDelegates = cnvDelegates;
        }

        /// <summary>
        /// Sets the value as read in the given unit, which becomes the unit it is shown in.
        /// </summary>
        public void SetValue(double val, int unit) 
        {
            // Unit is set first so that From uses the reading's unit. An out-of-range unit is
            // ignored by the setter, and the previous unit is used instead.
            Unit = unit;
            Value = m_cnvDelegates[m_unit].From(val);
        }

        public void SetValue(double val, string unitStr)
        {
            // Case-insensitive search for the unit name, so "ft" finds "FT"; an unknown name
            // leaves the object as it was.
            int unit = Array.FindIndex(m_unitStrs, s => string.Equals(s, unitStr, StringComparison.OrdinalIgnoreCase));
            if (unit >= 0) SetValue(val, unit);
        }
        
        /// <summary>
        /// Shows the text in place of the number when the value is val.
        /// </summary>
        public void SetLookup(double val, string text)
        {
            if (m_lookup == null) m_lookup = new Dictionary<double, string>();
            m_lookup[val] = text;
        }

        #region Properties

        public string NoData
        {
            set { m_noDataStr = value; }
        }
        public string Format
        {
            set
            {
                m_fmtStr = value;
            }
        }
        public string[] FormatArray
        {
            set { m_fmtArray = value; }
        }

        // this means the value has been set externally
        public bool IsPopulated { get; protected set; }

        public virtual bool IsNumber { get { return true; } }

        public int Unit
        {
            // Keeps the old unit for any value outside 0 to the array length minus one.
            set { if (value < m_unitStrs.Length && value >= 0) m_unit = value; }
        }
        public string[] UnitArray { get { return m_unitStrs; } }
        public string UnitText { get { return m_unitStrs[m_unit]; } }
        public virtual double Value
        {
            get { return m_value; }
            set { m_value = value; IsPopulated = true; }
        }
        public virtual string Text
        {
            get
            {
                // The no-data text needs NoData to be set. It is then shown while nothing is
                // populated, or while a number is at or below the current conversion's NoData
                // threshold.
                if (m_noDataStr != null &&
                    ((IsPopulated == false) || (IsNumber && m_value <= m_cnvDelegates[m_unit].NoData)))
                    return m_noDataStr;
                // A per-unit format array takes precedence over the single format string; with
                // neither the number is followed by its unit.
                return (m_fmtArray != null) ? m_fmtArray[m_unit] : m_fmtStr ?? "# " + UnitText;
            }

            // Assigning Text has no effect here; WxString overrides the setter to keep its text.
            set { }
        }
        public virtual string TextandUnit
        {
            get
            {
                string str = Text;
                if (m_noDataStr != null && str == m_noDataStr)
                    return m_noDataStr;
                string value;
                // Lookup text takes precedence over the number. Otherwise the number is converted
                // to the display unit and written with up to two decimals in the invariant
                // culture: 2.5 gives "2.5" and 3 gives "3".
                if (m_lookup == null || !m_lookup.TryGetValue(m_value, out value))
                    value = m_cnvDelegates[m_unit].To(m_value).ToString("0.##", CultureInfo.InvariantCulture);
                Regex reg = new Regex("#");
                // Every "#" in the template is replaced, so "# FT" with a converted 3000 becomes
                // "3000 FT".
                return reg.Replace(str, value);
            }
        }
        #endregion
    }

    
}
