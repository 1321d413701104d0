/*
 * Wraps a list of request records into one serializable root object.
 */
using System;
using System.Collections.Generic;

namespace TAGWData.Request
{
    [Serializable]
    public class ExistingRequests
    {
        public List<RequestData> requests;
    }
}
