/*
 * Builds request URLs for reissuing a coin, which is the item's address by name, and for a world's
 * tip jar. For world 42, TipJarInfo gives the import base address followed by /tipjar/42, and
 * TipJarValidation appends /validate.
 */
using RaldaVio.Bridge.Components;

namespace RaldaVio.Common.Request
{
    public static class ApiEndpoints
    {
        public static string ReissueCoin(DorranixInventoryItemType itemType, string itemId)
        {
            return InventoryItemAddresses.GetItemAddressByName(itemType, itemId);
        }

        public static string TipJarValidation(int worldId)
        {
            return TipJarInfo(worldId) + "/validate";
        }

        public static string TipJarInfo(int worldId)
        {
            return InventoryItemAddresses.BaseImportAddress + EditorResources.TipJarPath() + worldId;
        }
    }
}
