namespace DalvaRia.Sidebar.Gadgets.RSSGadget
{
    /// <summary>
    /// One item of a feed, as RssManager reads it.
    /// </summary>
    internal class RssItem
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Link { get; set; }
        public string Guid { get; set; }
        public string Date { get; set; }
    }
}
