namespace ZendaRa
{
    /// <summary>
    /// Names a view: its class name and the Resources path of its prefab.
    /// </summary>
    public class UIType
    {
        public string Name { get; private set; }
        public string Path { get; private set; }

        public UIType(string name, string path)
        {
            Name = name;
            Path = path;
        }
    }
}
