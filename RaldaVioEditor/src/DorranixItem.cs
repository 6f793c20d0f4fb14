/*
 * Serializable data shapes for paged listings. PagedDataObject carries the page number, page size
 * and item and page totals. DataObject and AvatarDataObject add a list of items, and the avatar
 * item adds a preview id and a bundle id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PagedDataObject
{
    public int PageNumber;
    public int PageSize;
    public int TotalItems;
    public int TotalPages;
}

[Serializable]
public class DorranixItem
{        
    public string Id;
    public string Name;
}

[Serializable]
public class DorranixAvatarItem : DorranixItem
{        
    public string PreviewId;
    public int BundleId;
}

[Serializable]
public class DataObject : PagedDataObject
{
    public List<DorranixItem> ListItems;
}

[Serializable]
public class AvatarDataObject : PagedDataObject
{
    public List<DorranixAvatarItem> ListItems;
}
