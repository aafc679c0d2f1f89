namespace Telviro.Common.CommonControls.Config
{
    /// <summary>
    /// Parameters of one dynamic menu item: its id, its sub-id (which distinguishes items of
    /// one id), whether the user may use it and whether it lists the MDI windows.
    /// </summary>
    public abstract class CDynamicMenuItemParamBase
    {
        #region Konstruktor

        protected CDynamicMenuItemParamBase(int i_nMenuItemId)
        {
            p_nMenuItemId = i_nMenuItemId;
        }

        #endregion Konstruktor

        #region Właściwości

        public int p_nMenuItemId { get; private set; }

        #endregion Właściwości

        #region Metody

        public abstract object GetMenuItemSubId();

        public virtual bool IsMenuItemValid()
        {
            return true;
        }

        public virtual bool IsMenuItemMdiList()
        {
            return false;
        }

        #endregion Metody
    }
}
