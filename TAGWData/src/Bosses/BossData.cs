/*
 * Holds one boss's content record: its id, asset, level names and optional tuning values, which
 * keep their field defaults when the content omits them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using TAGWData.Components;
using System.Xml.Serialization;

namespace TAGWData.Bosses
{
    [Serializable]
    public class BossData
    {
        public BossID id;
        public String assetName;
        public List<String> levels;

        [XmlIgnore]
        public static readonly float defaultFallDelay = 0.6f;

        [ContentSerializer(Optional = true)]
        public float batteryPercentage = 1;

        /// <summary>
        /// When omitted, this starts as the shared default, 0.6.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public float fallDelay = defaultFallDelay;

        [ContentSerializer(Optional = true)]
        public ComponentID additionalComponent = ComponentID.None;
    }
}
