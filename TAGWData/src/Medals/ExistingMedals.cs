/*
 * Wraps a list of medal records in one root object.
 */
using System.Collections.Generic;

namespace TAGWData.Medals
{
    public class ExistingMedals
    {
        public List<MedalData> medals;
    }
}
