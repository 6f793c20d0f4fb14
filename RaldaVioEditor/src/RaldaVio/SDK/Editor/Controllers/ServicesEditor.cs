/*
 * Forwards item list and preview URL requests to InventoryItemAddresses. GetInventoryItemsURL
 * passes itemsPerPage before pageNumber, the reverse of its own parameter order.
 */
using RaldaVio.Bridge.Components;

namespace RaldaVio.SDK.Editor.Controllers
{
    public static class ServicesEditor
    {
        public static string GetInventoryItemsURL(DorranixInventoryItemType itemType, int categoryId, int pageNumber,
            int itemsPerPage, string search)
        {
            return InventoryItemAddresses.GetItemsAddress(itemType, categoryId, itemsPerPage, pageNumber, search);
        }

        public static string GetUploadedItemPreview(DorranixInventoryItemType itemType, string previewId)
        {
            return InventoryItemAddresses.GetPreviewAddress(itemType, previewId);
        }
    }
}
