/*
 * Defines a request by id and asset, listing the component types and quantities it needs.
 */
using System;
using System.Collections.Generic;
using TAGWData.Components;

namespace TAGWData.Request
{
    [Serializable]
    public class RequestData
    {
        public RequestID id;
        public String assetName;

        public List<ComponentQuantity> components;
    }
}
