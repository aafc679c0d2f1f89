namespace Telviro.Common.Base.BasicTypes
{
    /// <summary>
    /// String helpers, usable as static calls or as extension calls.
    /// </summary>
    public static class CStringExt
    {
        public static bool IsNullOrEmpty(this string i_sValue)
        {
            return string.IsNullOrEmpty(i_sValue);
        }

        public static bool IsNotNullOrEmpty(this string i_sValue)
        {
            return !string.IsNullOrEmpty(i_sValue);
        }
    }
}
