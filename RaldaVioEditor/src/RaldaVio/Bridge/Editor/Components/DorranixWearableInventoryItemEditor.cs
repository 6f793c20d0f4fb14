/*
 * Inspector for DorranixWearableInventoryItem that reuses the generic inventory item editor and
 * calls InitializeItem once base enabling finishes.
 */
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixWearableInventoryItem))]
    public class DorranixWearableInventoryItemEditor : DorranixInventoryItemEditor<DorranixWearableInventoryItem>
    {
        public override void OnEnable()
        {
            base.OnEnable();

            InitializeItem();
        }
    }
}
