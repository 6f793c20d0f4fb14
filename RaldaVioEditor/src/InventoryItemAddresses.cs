/*
 * Builds server addresses for inventory items from address fragments held in EditorResources.
 * Every address starts from BaseImportAddress or from a preview format, and each of these reads
 * SwitchServersManager.TestServersUsed on every call, so switching servers changes the next
 * address built. The items-address methods add a type path for Custom or Minted, then a formatted
 * query and an optional description parameter. The name and preview methods insert the item name
 * instead, and the class keeps no state of its own.
 */
using RaldaVio.Bridge.Components;
using RaldaVio.SDK.Managers;

// ReSharper disable once CheckNamespace
internal class InventoryItemAddresses
{
    /// <summary>
    /// Builds a paged items address in this order: base address, item type path, a query filled from
    /// category id, count and page number, then an optional description. An item type other than
    /// Custom or Minted adds no path, so the query follows the base address directly.
    /// </summary>
    public static string GetItemsAddress(DorranixInventoryItemType aItemType,
                            int aCategoryId,
                            int aCount,
                            int aPageNumber,
                            string aDescription)
    {
        string caFinalMetaDataPath = BaseImportAddress;

        // Example: a Custom request with category 3, count 20 and page 2 yields the base address,
        // then the custom items path, then the query formatted from 3, 20 and 2.
        if (aItemType == DorranixInventoryItemType.Custom)
        {
            caFinalMetaDataPath += GetCustomItems;
        }
        else if (aItemType == DorranixInventoryItemType.Minted)
        {
            caFinalMetaDataPath += GetMintedItems;
        }

        // The format receives category id, count and page number as {0}, {1} and {2}. A format that
        // uses any higher index throws FormatException.
        caFinalMetaDataPath += string.Format(EditorResources.ItemsQueryFormat1(), aCategoryId, aCount, aPageNumber);

        // A null or empty description leaves the address ending at the query, so no empty
        // parameter is appended.
        if (!string.IsNullOrEmpty(aDescription))
        {
            caFinalMetaDataPath += EditorResources.DescriptionParameter1() + aDescription;
        }

        return caFinalMetaDataPath;
    }

    public static string GetItemsAddress2(DorranixInventoryItemType aItemType,
                            int aCategoryId,
                            int aCount,
                            int aPageNumber,
                            string aDescription)
    {
        string caFinalMetaDataPath = BaseImportAddress;

        if (aItemType == DorranixInventoryItemType.Custom)
        {
            caFinalMetaDataPath += GetCustomItems;
        }
        else if (aItemType == DorranixInventoryItemType.Minted)
        {
            caFinalMetaDataPath += GetMintedItems;
        }

        // Same steps as GetItemsAddress, but the query format and the description parameter come
        // from the second resource pair. Category id, count and page number still fill {0}, {1}
        // and {2}.
        caFinalMetaDataPath += string.Format(EditorResources.ItemsQueryFormat2(), aCategoryId, aCount, aPageNumber);

        if (!string.IsNullOrEmpty(aDescription))
        {
            caFinalMetaDataPath += EditorResources.DescriptionParameter2() + aDescription;
        }

        return caFinalMetaDataPath;
    }

    public static string GetItemsAddress3(DorranixInventoryItemType aItemType,
                            int aCategoryId,
                            int aCount,
                            int aPageNumber,
                            string aDescription)
    {
        // Uses the third query format and description parameter; every other step matches
        // GetItemsAddress.
        string caFinalMetaDataPath = BaseImportAddress;

        if (aItemType == DorranixInventoryItemType.Custom)
        {
            caFinalMetaDataPath += GetCustomItems;
        }
        else if (aItemType == DorranixInventoryItemType.Minted)
        {
            caFinalMetaDataPath += GetMintedItems;
        }

        caFinalMetaDataPath += string.Format(EditorResources.ItemsQueryFormat3(), aCategoryId, aCount, aPageNumber);

        if (!string.IsNullOrEmpty(aDescription))
        {
            caFinalMetaDataPath += EditorResources.DescriptionParameter3() + aDescription;
        }

        return caFinalMetaDataPath;
    }

    /// <summary>
    /// The item name goes straight after the item type path. A null name adds no text, because
    /// string concatenation treats null as empty.
    /// </summary>
    public static string GetItemAddressByName(DorranixInventoryItemType aItemType, string aItemName)
    {
        string caFinalMetaDataPath = BaseImportAddress;

        // An item type other than Custom or Minted adds no name path, which leaves the name right
        // after the base address.
        if (aItemType == DorranixInventoryItemType.Custom)
        {
            caFinalMetaDataPath += GetCustomName;
        }
        else if (aItemType == DorranixInventoryItemType.Minted)
        {
            caFinalMetaDataPath += GetMintedName;
        }

        caFinalMetaDataPath += aItemName;

        return caFinalMetaDataPath;
    }

    /// <summary>
    /// Preview addresses are full format strings with the item name at {0}. They are not prefixed
    /// with BaseImportAddress. Unknown item types return an empty string, not null.
    /// </summary>
    public static string GetPreviewAddress(DorranixInventoryItemType aItemType, string aItemName)
    {
        if (aItemType == DorranixInventoryItemType.Custom)
        {
            // A null item name is formatted as an empty string, so the result is the bare preview
            // address.
            return string.Format(GetCustomPreview, aItemName);
        }

        if (aItemType == DorranixInventoryItemType.Minted)
        {
            return string.Format(GetMintedPreview, aItemName);
        }

        return string.Empty;
    }

    /// <summary>
    /// The four path properties return their resource fragment unchanged and have no test-server
    /// variant. Only the base address and the preview formats depend on TestServersUsed.
    /// </summary>
    public static string GetMintedName
    {
        get
        {
            return EditorResources.MintedNamePath();
        }
    }

    public static string GetMintedItems
    {
        get
        {
            return EditorResources.MintedItemsPath();
        }
    }

    public static string GetCustomItems
    {
        get
        {
            return EditorResources.CustomItemsPath();
        }
    }

    public static string GetCustomName
    {
        get
        {
            return EditorResources.CustomNamePath();
        }
    }

    public static string BaseImportAddress
    {
        get
        {
            // Checked on every read and never cached, so the choice between the production and
            // test base always follows the current value of TestServersUsed.
            if (!SwitchServersManager.TestServersUsed)
            {
                return EditorResources.BaseAddress();
            }
            return EditorResources.TestBaseAddress();
        }
    }

    public static string GetMintedPreview
    {
        get
        {
            // Switches between the production and test preview formats in the same way as the base
            // address, on each read.
            if (!SwitchServersManager.TestServersUsed)
            {
                return EditorResources.MintedPreviewAddress();
            }
            return EditorResources.TestMintedPreviewAddress();
        }
    }

    public static string GetCustomPreview
    {
        get
        {
            if (!SwitchServersManager.TestServersUsed)
            {
                return EditorResources.CustomPreviewAddress();
            }
            return EditorResources.TestCustomPreviewAddress();
        }
    }

    /// <summary>
    /// Takes the same arguments as GetItemsAddress and differs only in using the fourth query
    /// format and description parameter.
    /// </summary>
    public static string GetItemsAddress4(DorranixInventoryItemType aItemType, int aCategoryId, int aCount, int aPageNumber, string aDescription)
    {
        string caFinalMetaDataPath = BaseImportAddress;

        if (aItemType == DorranixInventoryItemType.Custom)
        {
            caFinalMetaDataPath += GetCustomItems;
        }
        else if (aItemType == DorranixInventoryItemType.Minted)
        {
            caFinalMetaDataPath += GetMintedItems;
        }

        caFinalMetaDataPath += string.Format(EditorResources.ItemsQueryFormat4(), aCategoryId, aCount, aPageNumber);

        if (!string.IsNullOrEmpty(aDescription))
        {
            caFinalMetaDataPath += EditorResources.DescriptionParameter4() + aDescription;
        }

        return caFinalMetaDataPath;
    }

    /// <summary>
    /// Differs from GetItemsAddress4 only in using the fifth query format and description
    /// parameter.
    /// </summary>
    public static string GetItemsAddress5(DorranixInventoryItemType aItemType, int aCategoryId, int aCount, int aPageNumber, string aDescription)
    {
        string caFinalMetaDataPath = BaseImportAddress;

        if (aItemType == DorranixInventoryItemType.Custom)
        {
            caFinalMetaDataPath += GetCustomItems;
        }
        else if (aItemType == DorranixInventoryItemType.Minted)
        {
            caFinalMetaDataPath += GetMintedItems;
        }

        caFinalMetaDataPath += string.Format(EditorResources.ItemsQueryFormat5(), aCategoryId, aCount, aPageNumber);

        if (!string.IsNullOrEmpty(aDescription))
        {
            caFinalMetaDataPath += EditorResources.DescriptionParameter5() + aDescription;
        }

        return caFinalMetaDataPath;
    }

    /// <summary>
    /// Returns the same result as GetPreviewAddress for every item type, including string.Empty for
    /// types other than Custom and Minted.
    /// </summary>
    public static string GetPreviewAddressAlt(DorranixInventoryItemType aItemType, string aItemName)
    {
        if (aItemType == DorranixInventoryItemType.Custom)
        {
            return string.Format(GetCustomPreview, aItemName);
        }

        if (aItemType == DorranixInventoryItemType.Minted)
        {
            return string.Format(GetMintedPreview, aItemName);
        }

        return string.Empty;
    }
}
