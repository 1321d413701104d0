/*
 * Holds background and effects volumes, defaulting to 1.2 and 1.5.
 */
namespace TAGWData.Sound
{
    public class SoundData
    {
        public float backgroundVolume = 1.2f;
        public float fxVolume = 1.5f;
    }
}
