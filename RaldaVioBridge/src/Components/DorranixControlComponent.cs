using UnityEngine;

namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Adds no members; it only joins MonoBehaviour with IDorranixControlComponent.
    /// </summary>
    public abstract class DorranixControlComponent : MonoBehaviour, IDorranixControlComponent
    { 
    }
}
