/*
 * Holds one player profile: name, language, tutorial flag, volumes and campaign progress per
 * level.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TAGWData.Levels;
using TAGWData.Language;
using TAGWData.Sound;

namespace TAGWData.Profile
{
    [Serializable]
    public class ProfileData
    {
        public String name;
        public LanguageData language;
        public bool tutorialPlayed;
        public SoundData soundData;

        /// <summary>
        /// Excluded from XML, so it is false in any profile read back from XML.
        /// </summary>
        [XmlIgnore]
        public bool automaticallyCreated = false;

        public List<LevelProgress> campaignLevels;
    }
}
