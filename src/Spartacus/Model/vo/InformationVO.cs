using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// A message to show in an information dialog; option names its one button (null: "cancel").
    /// </summary>
    public class InformationVO
    {
        public EventDispatcher eventDispatcher;
        public string title;
        public string caption;
        public string option;

        public InformationVO(EventDispatcher dispatcher, string title, string caption, string option = null)
        {
            this.eventDispatcher = dispatcher;
            this.title = title;
            this.caption = caption;
            this.option = option;
        }
    }
}
