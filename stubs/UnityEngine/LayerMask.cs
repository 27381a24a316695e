// Stand-in for UnityEngine.LayerMask (layer names of the game's project settings).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Names are fixed in this table, while Unity reads them from the project settings, so a layer
    /// added or renamed there must also be changed here.
    /// </summary>
    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "GroundLayer", 8 }, { "PlayerLayer", 9 }, { "EnemyLayer", 10 }, { "OnlyHitGroundLayer", 11 },
        };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && s_Layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
