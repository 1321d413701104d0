/*
 * Records a score for one level, keyed by boss and level number.
 */
using System;
using TAGWData.Bosses;

namespace TAGWData.Levels
{
    [Serializable]
    public class LevelProgress
    {
        public BossID boss;
        public int number;
        public int score;
    }
}
