/*
 * Defines a level by boss, client, number, asset and time, plus the ids of the requests it
 * includes.
 */
using System;
using System.Collections.Generic;
using TAGWData.Bosses;
using TAGWData.Clients;
using TAGWData.Request;

namespace TAGWData.Levels
{
    [Serializable]
    public class LevelData
    {
        public BossID boss;
        public ClientID client;
        public int levelNumber;
        public String assetName;
        public int time;

        public List<RequestID> requests;
    }
}
