namespace DalvaRia.Sidebar.Gadgets
{
    internal sealed class Clock : Gadget
    {
        public Clock()
            : base(new ClockSettings())
        {
        }
    }
}
