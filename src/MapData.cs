using System;

namespace AlienDemons.Data
{
    /// <summary>
    /// A reached map and the stars won on it.
    /// </summary>
    [Serializable]
    public class MapData
    {
        public int StarPass;
    }
}
