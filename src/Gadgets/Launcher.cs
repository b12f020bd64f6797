namespace DalvaRia.Sidebar.Gadgets
{
    internal sealed class Launcher : Gadget
    {
    }
}
