/*
 * Sends an authenticated GET request for an inventory item and reports through a callback whether
 * the server's answer counts as a successful consume. Each public method checks the item id and
 * stored token, sends the same ReissueCoin request, and lets VerifyConsumeResponse turn the
 * response into a bool.
 */
using System;
using UnityEditor;
using UnityEngine;
using RaldaVio.Common.Response;
using RaldaVio.Bridge.Components;
using RaldaVio.SDK.Controllers;
using RaldaVio.SDK.Managers;
using RaldaVio.Common.Request;
using PemibjgzHEPKQPsVVM;

namespace RaldaVio.Bridge.Editor.Sites.Editor
{
    internal static class WearableCategorization
    {
        /// <summary>
        /// Error status that VerifyConsumeResponse treats as success when a request fails.
        /// </summary>
        private const int NotFoundStatusCode = 404;

        public static void ConsumeCoin(DorranixInventoryItemType itemType, string itemId, Action<bool> onSuccess)
        {
            // An empty id or missing token skips the request and reports false synchronously, not
            // through the network callback.
            if (!string.IsNullOrEmpty(itemId))
            {
                if (!string.IsNullOrEmpty(DataController.Token))
                {
                    // The result arrives later in this callback; the return below keeps the
                    // fallback false from also firing.
                    NetworkManager.CreateGetRequest(ApiEndpoints.ReissueCoin(itemType, itemId), response =>
                    {
                        onSuccess?.Invoke(VerifyConsumeResponse(response));
                    }, DataController.Token);
                    return;
                }
            }
            onSuccess?.Invoke(false);
        }

        public static void ConsumeFromInventory(DorranixInventoryItemType itemType, string itemId, Action<bool> onSuccess)
        {
            if (!string.IsNullOrEmpty(itemId))
            {
                if (!string.IsNullOrEmpty(DataController.Token))
                {
                    NetworkManager.CreateGetRequest(ApiEndpoints.ReissueCoin(itemType, itemId), response =>
                    {
                        onSuccess?.Invoke(VerifyConsumeResponse(response));
                    }, DataController.Token);
                    return;
                }
            }
            onSuccess?.Invoke(false);
        }

        public static void Checkout(DorranixInventoryItemType itemType, string itemId, Action<bool> onSuccess)
        {
            if (!string.IsNullOrEmpty(itemId))
            {
                if (!string.IsNullOrEmpty(DataController.Token))
                {
                    NetworkManager.CreateGetRequest(ApiEndpoints.ReissueCoin(itemType, itemId), response =>
                    {
                        onSuccess?.Invoke(VerifyConsumeResponse(response));
                    }, DataController.Token);
                    return;
                }
            }
            onSuccess?.Invoke(false);
        }

        private static bool VerifyConsumeResponse(ResponseObject response)
        {
            if (response is null)
                return false;

            // Any status other than the two handled below falls through to false.
            switch ((ResponseStatus)response)
            {
                case ResponseStatus.SUCCESSFUL:
                    // A successful response with a body passes only if the trimmed body equals the
                    // result of aa.ý.分(), ignoring case; an empty body passes as is.
                    if (!response.IsEmpty)
                        return string.Equals(response.Data?.Trim(), aa.ý.分(), StringComparison.OrdinalIgnoreCase);
                    return true;

                case ResponseStatus.FAILED:
                    // A 404 failure counts as success; any other failure, including one with no
                    // error object, is logged as a warning and yields false.
                    if (response.Error?.Status == NotFoundStatusCode)
                        return true;

                    Debug.LogWarning(aa.ý.外() + response.Error?.GetLogMessage());
                    return false;
            }

            return false;
        }
    }
}
