/*
 * Wraps a list of component records into one serializable root object.
 */
using System;
using System.Collections.Generic;

namespace TAGWData.Components
{
    [Serializable]
    public class ExistingComponents
    {
        public List<ComponentData> components;
    }
}
