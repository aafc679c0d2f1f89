namespace Telviro.Common.CommonControls.Base
{
    /// <summary>
    /// Control that tells listeners when its value changes.
    /// </summary>
    public interface IDependencyCleanableControl
    {
        void AddChangeNotification(DEventNotification i_delEventNotification);
    }
}
