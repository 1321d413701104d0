/*
 * Names the twenty requests that levels and request records refer to.
 */
namespace TAGWData.Request
{
    public enum RequestID
    {
        /// <summary>
        /// Numbering starts at 1, so default(RequestID), which is 0, matches no member.
        /// </summary>
        MechaFirefly = 1,
        Butterfly20005,
        GrainOMeter3000,
        TheTimer,
        AltairScope,
        CountMyAmmo,
        TherChainNator,
        MegaZipper,
        TheNumberFinder,
        TheOrbitatory,
        TheSniffer,
        SandGlasses,
        RoundABout,
        IsoPower,
        AtmaGountlet,
        GalvanicPhones,
        Sprinkler,
        Scarekrowzhimov,
        Pulsebomb,
        Liarnazor
    }
}
