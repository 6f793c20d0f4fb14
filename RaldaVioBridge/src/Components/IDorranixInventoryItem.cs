/*
 * Contract for an inventory item set up with ids, category, item type, size, grab and sync flags,
 * and released through Clear.
 */
namespace RaldaVio.Bridge.Components
{
    public interface IDorranixInventoryItem : IDorranixRuntimeComponent
    {
        void Initialize(string id, string bundleId, int category, DorranixInventoryItemType itemType, float width, float height, bool canBeGrabbed, bool needToSync);
        void Clear();
    }
}
