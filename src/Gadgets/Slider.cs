namespace DalvaRia.Sidebar.Gadgets
{
    internal sealed class Slider : Gadget
    {
    }
}
