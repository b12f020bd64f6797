namespace DalvaRia.Sidebar.Gadgets
{
    internal sealed class CPU : Gadget
    {
    }
}
