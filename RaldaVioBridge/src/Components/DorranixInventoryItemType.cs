/*
 * Serializable inventory item kind, Custom or Minted, pinned to values 0 and 1.
 */
using System;

namespace RaldaVio.Bridge.Components
{
    [Serializable]
    public enum DorranixInventoryItemType
    {
        Custom = 0,
        Minted = 1
    }
}
