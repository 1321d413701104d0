/*
 * Pairs a medal id with its asset name.
 */
using System;

namespace TAGWData.Medals
{
    public class MedalData
    {
        public MedalID id;
        public String assetName;
    }
}
