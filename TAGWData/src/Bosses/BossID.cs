/*
 * Identifies the four bosses referred to by boss, level and progress records.
 */
namespace TAGWData.Bosses
{
    public enum BossID
    {
        Freelancer,
        Welvitec,
        Mamaji,
        Iroko
    }
}
