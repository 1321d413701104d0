/*
 * Pairs a client id with its asset name.
 */
using System;

namespace TAGWData.Clients
{
    [Serializable]
    public class ClientData
    {
        public ClientID id;
        public String assetName;
    }
}
