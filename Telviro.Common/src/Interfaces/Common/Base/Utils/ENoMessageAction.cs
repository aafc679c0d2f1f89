namespace Telviro.Interfaces.Common.Base.Utils
{
    /// <summary>
    /// What a resource manager does when a resource id is not found. In every case the id itself is
    /// returned as the default text.
    /// </summary>
    public enum ENoMessageAction
    {
        /// <summary>The id is returned silently.</summary>
        eUseDefault,
        /// <summary>A failed assertion is reported.</summary>
        eAssertInDialogue,
        /// <summary>The miss is written to the trace and a failed assertion is reported.</summary>
        Msg_T_D_A
    }
}
