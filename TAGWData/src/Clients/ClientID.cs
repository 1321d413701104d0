/*
 * Names the three clients a level can be assigned to.
 */
namespace TAGWData.Clients
{
    public enum ClientID
    {
        AttianesisSwitchfact,
        DonLevySaintPaul,
        LeonTimewalker
    }
}
