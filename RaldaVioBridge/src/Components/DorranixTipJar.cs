/*
 * Asks the bridge's component factory for a tip-jar bound to this component, sizes it once in
 * Start, and clears it on destroy.
 */
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
    public class DorranixTipJar : DorranixControlComponent
    {
        private IDorranixTipJar _tipJar;
        public float Width = 0.3f;
        public float Height = 0.4f;

        private void Start()
        {
            // The as cast gives null for a missing factory or a wrong component type, and then
            // every later call is skipped.
            _tipJar = DorranixBridge.ComponentsFactory?.CreateComponent(ComponentType.TIP_JAR, this) as IDorranixTipJar;
            _tipJar?.Initialize(Width, Height);
        }

        private void OnDestroy()
        {
            _tipJar?.Clear();
        }
    }
}
