namespace Telviro.Common.Base.CoreUtils
{
    using System.Diagnostics;

    /// <summary>
    /// Assertion helpers. A failed assertion is reported to the trace and execution goes on:
    /// nothing is thrown and no dialog is opened.
    /// </summary>
    public static class CUfxAssert
    {
        #region Metody

        /// <summary>
        /// Reports the message when the condition is false.
        /// </summary>
        public static void Assert(bool i_bCondition, string i_sMessage, params object[] i_oarrParams)
        {
            if (!i_bCondition)
            {
                Report(i_sMessage, i_oarrParams);
            }
        }

        /// <summary>
        /// Reports a branch that must never be reached.
        /// </summary>
        public static void Impossible(string i_sMessage, params object[] i_oarrParams)
        {
            Report(i_sMessage, i_oarrParams);
        }

        /// <summary>
        /// One-time assignment: the current value must still be unset and the new one set.
        /// </summary>
        public static void IsFirstAssignment_NotNull(object i_oCurrent, object i_oNew)
        {
            Assert(i_oCurrent == null, "IsFirstAssignment_NotNull: value already assigned");
            Assert(i_oNew != null, "IsFirstAssignment_NotNull: new value is null");
        }

        public static void IsNotNegative(int i_nValue)
        {
            Assert(i_nValue >= 0, "IsNotNegative: {0}", i_nValue);
        }

        public static void IsNotNull(object i_oObject)
        {
            Assert(i_oObject != null, "IsNotNull");
        }

        public static void IsNotNull(object i_oObject, string i_sMessage)
        {
            Assert(i_oObject != null, i_sMessage);
        }

        public static void IsNull(object i_oObject)
        {
            Assert(i_oObject == null, "IsNull");
        }

        public static void IsNull(object i_oObject, string i_sMessage)
        {
            Assert(i_oObject == null, i_sMessage);
        }

        public static void StringNotEmpty(string i_sValue)
        {
            Assert(!string.IsNullOrEmpty(i_sValue), "StringNotEmpty");
        }

        public static void StringNotEmpty(string i_sValue, string i_sMessage)
        {
            Assert(!string.IsNullOrEmpty(i_sValue), i_sMessage);
        }

        #endregion Metody

        #region Metody pomocnicze

        private static void Report(string i_sMessage, object[] i_oarrParams)
        {
            string sText = i_sMessage;
            if (i_oarrParams != null && i_oarrParams.Length > 0)
            {
                try
                {
                    sText = string.Format(i_sMessage, i_oarrParams);
                }
                catch (System.FormatException)
                {
                    sText = i_sMessage + " " + string.Join(", ", i_oarrParams);
                }
            }
            Trace.WriteLine("ASSERT: " + sText + System.Environment.NewLine + new StackTrace(2, true));
        }

        #endregion Metody pomocnicze
    }
}
