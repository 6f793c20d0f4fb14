using System;

namespace RaldaVio.SDK.Configs
{
    /// <summary>
    /// The server's answer on tip jars for a world: whether it may use them and how many. An empty
    /// object allows none.
    /// </summary>
    [Serializable]
    public class TipJarUsage
    {
        public bool Enabled;
        public int MaxTipJars;
    }
}
