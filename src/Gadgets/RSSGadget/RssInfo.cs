namespace DalvaRia.Sidebar.Gadgets.RSSGadget
{
    /// <summary>
    /// A feed's channel, as RssManager reads it.
    /// </summary>
    internal class RssInfo
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Link { get; set; }
        public string LastBuildDate { get; set; }
        public string Date { get; set; }
    }
}
