namespace DalvaRia.Sidebar.Gadgets
{
    internal sealed class Bin : Gadget
    {
    }
}
