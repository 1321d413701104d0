/*
 * Wraps a list of client records into one serializable root object.
 */
using System;
using System.Collections.Generic;

namespace TAGWData.Clients
{
    [Serializable]
    public class ExistingClients
    {
        public List<ClientData> clients;
    }
}
