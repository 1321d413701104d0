/*
 * Lists component types; None is the default for a boss's additional component.
 */
namespace TAGWData.Components
{
    public enum ComponentID
    {
        None,
        Capacitor,
        Gear,
        Lamp,
        Oil,
        Screw,
        ScrewNut,
        Spring,
        Wire
    }
}
