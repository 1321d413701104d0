/*
 * Holds a language name and abbreviation; each profile stores one.
 */
using System;

namespace TAGWData.Language
{
    [Serializable]
    public class LanguageData
    {
        public String name;
        public String abbreviation;
    }
}
