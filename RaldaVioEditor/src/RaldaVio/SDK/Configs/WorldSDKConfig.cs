using UnityEngine;

namespace RaldaVio.SDK.Configs
{
    /// <summary>
    /// The scene's SDK settings; a world holds exactly one.
    /// </summary>
    public class WorldSDKConfig : MonoBehaviour
    {
        public int WorldId;
    }
}
