namespace Telviro.Common.Dict
{
    using System;

    /// <summary>
    /// Request for the description of a dictionary code: the handler sets p_sDescription, which
    /// stays null when it knows none.
    /// </summary>
    public class CDictionaryDescriptionLoaderEventArgs : EventArgs
    {
        public CDictionaryDescriptionLoaderEventArgs(string i_sDictionaryId, string i_sSelectedValue)
        {
            p_sDictionaryId = i_sDictionaryId;
            p_sSelectedValue = i_sSelectedValue;
        }

        public string p_sDictionaryId { get; private set; }

        public string p_sSelectedValue { get; private set; }

        public string p_sDescription { get; set; }
    }
}
