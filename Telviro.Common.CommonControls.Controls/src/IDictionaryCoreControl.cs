/*
 * Dictionary binding members: id, obligatory and required flags, data source, write-only empty-row
 * text, and a description refresh.
 */
namespace Telviro.Common.CommonControls.Controls
{
    public interface IDictionaryCoreControl
    {
        string p_sDictionaryId { get; set; }
        bool p_bDictionaryObligatory { get; set; }

        Telviro.Interfaces.Common.CommonControls.Base.IDictionaryData p_oDictionaryData { get; set; }

        string p_sEmptyRow_Text { set; }

        bool p_bRequiredValue { get; set; }

        void RefreshDictionaryDescription();
    }
}
