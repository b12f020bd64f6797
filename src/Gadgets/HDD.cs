namespace DalvaRia.Sidebar.Gadgets
{
    internal sealed class HDD : Gadget
    {
    }
}
