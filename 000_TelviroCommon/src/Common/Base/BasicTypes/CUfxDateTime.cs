namespace Telviro.Common.Base.BasicTypes
{
    using System;

    /// <summary>
    /// Mutable holder of a date: the value is a public field, so it can be edited in place and
    /// passed by ref.
    /// </summary>
    public class CUfxDateTime
    {
        public DateTime m_tmDateTime;

        public CUfxDateTime(DateTime i_tmDateTime)
        {
            m_tmDateTime = i_tmDateTime;
        }
    }
}
