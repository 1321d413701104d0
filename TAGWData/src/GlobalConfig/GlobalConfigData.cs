/*
 * Stores the profile array and which profile id was last logged in.
 */
using System;
using TAGWData.Profile;

namespace TAGWData.GlobalConfig
{
    [Serializable]
    public class GlobalConfigData
    {
        public ProfileID lastLoggedProfile;
        public ProfileData [] profiles;
    }
}
