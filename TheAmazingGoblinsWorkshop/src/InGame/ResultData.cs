/*
 * Holds the figures shown at the end of a game. Any field the caller does not set stays zero,
 * false, an empty string or an empty medal list.
 */
using System.Collections.Generic;
using TAGWData.Medals;

namespace TheAmazingGoblinsWorkshop.InGame
{
    public class ResultData
    {
        public int bestCombo;
        public int scoreObtained;
        public int unzippedComponents;
        public int finalScore;

        public bool requestCompleted = false;
        public string batteryConsumption = string.Empty;
        public string mountCount = string.Empty;

        public List<MedalID> medals = new List<MedalID>();
    }
}
