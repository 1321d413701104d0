/*
 * Wraps a list of boss records into one serializable root object.
 */
using System;
using System.Collections.Generic;

namespace TAGWData.Bosses
{
    [Serializable]
    public class ExistingBosses
    {
        public List<BossData> bosses;
    }
}
