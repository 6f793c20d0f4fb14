/*
 * Holds an inventory item's id, bundle, type, size and flags. On Start it asks the bridge's
 * component factory for an IDorranixInventoryItem counterpart and initializes it with those values
 * and the category, and OnDestroy clears that counterpart. If the factory is missing or returns
 * another type, both steps do nothing.
 */
using System;
using RaldaVio.ComponentAPI;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace RaldaVio.Bridge.Components
{
    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    public class DorranixInventoryItem : DorranixControlComponent
    {
        public DorranixInventoryItemType ItemType;
        public string Id;
        public string PreviewId;
        public string BundleId;
        public string Name;
        public float Width = 1;
        public float Height = 1.8f;
        [HideInInspector] public bool CanBeGrabbed;
        [HideInInspector] public bool NeedToSync;
        
        private IDorranixInventoryItem _inventoryItem;

        /// <summary>
        /// Read-only and never assigned here, so the base returns 0; subclasses override it to pick
        /// the category sent to Initialize.
        /// </summary>
        public virtual int Category { get; }

        private void Start()
        {
            _inventoryItem = DorranixBridge.ComponentsFactory?.CreateComponent(ComponentType.INVENTORY_ITEM, this) as IDorranixInventoryItem;
            _inventoryItem?.Initialize(Id, BundleId, Category, ItemType, Width, Height, CanBeGrabbed, NeedToSync);
        }

        private void OnDestroy()
        {
            _inventoryItem?.Clear();
        }
    }
}
