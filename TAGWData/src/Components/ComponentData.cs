/*
 * Describes a component by id, kind, asset name and an XNA spark color.
 */
using System;
using Microsoft.Xna.Framework;

namespace TAGWData.Components
{
    [Serializable]
    public class ComponentData
    {
        public ComponentID id;
        public String kind;
        public String assetName;
        public Color sparkColor;
    }
}
