/*
 * Pairs a component type with a count, as listed in requests.
 */
using System;

namespace TAGWData.Components
{
    [Serializable]
    public class ComponentQuantity
    {
        public ComponentID component;
        public int quantity;
    }
}
