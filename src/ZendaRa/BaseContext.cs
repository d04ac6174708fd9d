namespace ZendaRa
{
    /// <summary>
    /// One entry of the screen stack: the view to show plus the payload subclasses add.
    /// ToString is left as the default (the full type name); FightView compares it.
    /// </summary>
    public class BaseContext
    {
        public UIType ViewType { get; private set; }

        public BaseContext(UIType viewType)
        {
            ViewType = viewType;
        }
    }
}
