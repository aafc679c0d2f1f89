namespace Telviro.Common.Base.BasicTypes
{
    using System;

    /// <summary>
    /// Mutable holder of a date: the value is a public field, so it can be edited in place and
    /// passed by ref. Its text is the date's text, which DateTime.Parse reads back.
    /// </summary>
    public class CUfxDateTime
    {
        public DateTime m_tmDateTime;

        public CUfxDateTime(DateTime i_tmDateTime)
        {
            m_tmDateTime = i_tmDateTime;
        }

        public override string ToString()
        {
            return m_tmDateTime.ToString();
        }
    }
}
