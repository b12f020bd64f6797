namespace DalvaRia.Sidebar.Gadgets
{
    internal sealed class Uptime : Gadget
    {
    }
}
