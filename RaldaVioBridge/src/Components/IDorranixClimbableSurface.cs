/*
 * Contract for a climbable surface, set up with a GameObject and released through Clear.
 */
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
    public interface IDorranixClimbableSurface : IDorranixRuntimeComponent
    {
        void Initialize(GameObject gameObject);
        void Clear();
    }
}
