/*
 * Wraps a list of language records into one serializable root object.
 */
using System;
using System.Collections.Generic;

namespace TAGWData.Language
{
    [Serializable]
    public class ExistingLanguages
    {
        public List<LanguageData> languages;
    }
}
