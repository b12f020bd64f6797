namespace DalvaRia.Sidebar.Gadgets
{
    internal class SearchSettings : SettingPanel
    {
    }
}
