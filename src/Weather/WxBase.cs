using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Alvatec.InfiniteRunway.Weather
{
    /// <summary>
    /// Base for report values: a number plus a unit index. The index selects from parallel
    /// unit-name and conversion arrays supplied by each subclass.
    /// </summary>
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
        protected Dictionary<double, string> m_lookup;

        /// <summary>
        /// Both arrays are indexed by the same unit number, so a subclass must keep them the same
        /// length and order.
        /// </summary>
        public WxBase(string[] unitStrs, Conversion[] cnvDelegates)
        {
            m_unitStrs = unitStrs;
            m_cnvDelegates = cnvDelegates;
        }

        public void SetValue(double val, int unit) 
        {
        }

        public void SetValue(double val, string unitStr)
        {
        }
        
        public void SetLookup(double val, string text) { }

        #region Properties

        public string NoData
        {
            set { m_noDataStr = value; }
        }
        public string Format
        {
            set
            {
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
            // Out-of-range indexes are ignored silently, leaving the previous unit. m_unit starts
            // at 0.
            set { if (value < m_unitStrs.Length && value >= 0) m_unit = value; }
        }
        public string[] UnitArray { get { return m_unitStrs; } }
        public string UnitText { get { return m_unitStrs[m_unit]; } }
        public virtual double Value
        {
            get { return m_value; }
            // Any assignment marks the item populated, even a value at the no-data threshold.
            set { m_value = value; IsPopulated = true; }
        }
        public virtual string Text
        {
            get
            {
                // The no-data text is used only when one is set. It then applies to an unset item,
                // or to a numeric value at or below the current unit's NoData threshold.
                if (m_noDataStr != null &&
                    ((IsPopulated == false) || (IsNumber && m_value <= m_cnvDelegates[m_unit].NoData)))
                    return m_noDataStr;
                // A per-unit format array takes precedence over the single format string.
                return (m_fmtArray != null) ? m_fmtArray[m_unit] : m_fmtStr;
            }

            set { }
        }
        public virtual string TextandUnit
        {
            get
            {
                string str = Text;
                // The no-data text is returned as is, without placeholder replacement.
                if (m_noDataStr != null && str == m_noDataStr)
                    return m_noDataStr;
                Regex reg = new Regex("#");
                return reg.Replace(str, Text);
            }
        }
        #endregion
    }

    
}
