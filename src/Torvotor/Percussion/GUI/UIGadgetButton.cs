namespace Torvotor.Percussion.GUI
{
    /// <summary>
    /// A small pad attached to a drum, such as the rim shot; it has no name label.
    /// </summary>
    public class UIGadgetButton : UIDrumButton
    {
    }
}
