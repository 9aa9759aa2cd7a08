using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View.Component
{
    /// <summary>
    /// The layer that ApplicationMediator puts messages and broadcasts on; it has no layout of its own.
    /// </summary>
    class NotificationView : ValdarenView
    {
    }
}
