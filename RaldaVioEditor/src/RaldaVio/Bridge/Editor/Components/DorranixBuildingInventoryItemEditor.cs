/*
 * Inspector for DorranixBuildingInventoryItem components. It reuses the shared inventory item
 * editor and calls InitializeItem after the base OnEnable has subscribed to the scene view and run
 * Initialize.
 */
using RaldaVio.Bridge;
using RaldaVio.Bridge.Components;
using RaldaVio.Common.Response;
using System;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixBuildingInventoryItem))]
    public class DorranixBuildingInventoryItemEditor : DorranixInventoryItemEditor<DorranixBuildingInventoryItem>
    {
        public override void OnEnable()
        {
            base.OnEnable();
            InitializeItem();
        }
    }
}
