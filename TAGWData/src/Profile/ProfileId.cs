/*
 * Names three profile ids; the global config records the last logged one.
 */
using System;

namespace TAGWData.Profile
{
    [Serializable]
    public enum ProfileID
    {
        One,
        Two,
        Three
    }
}
