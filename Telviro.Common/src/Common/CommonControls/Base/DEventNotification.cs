namespace Telviro.Common.CommonControls.Base
{
    using System;

    /// <summary>
    /// Notification from a control: the element id is null for a single-value control.
    /// </summary>
    public delegate void DEventNotification(object i_oSender, string i_sElementId, EventArgs i_oEventArgs);
}
