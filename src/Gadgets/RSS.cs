namespace DalvaRia.Sidebar.Gadgets
{
    internal sealed class RSS : Gadget
    {
    }
}
