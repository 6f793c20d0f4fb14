/*
 * Builds server addresses on the loopback interface and supplies the paths and query templates
 * that are joined onto them. The port is read from the environment on each call. The test
 * addresses differ from the others only by the /test segment, and the path and query methods
 * return constants.
 */
using System;
using System.Net;

/// <summary>
/// The platform's addresses joined by InventoryItemAddresses. The port comes from the environment
/// variable RALDAVIO_SERVER_PORT, read on every call, so the addresses always point at this machine.
/// </summary>
// ReSharper disable once CheckNamespace
static partial class EditorResources
{
    private const string ServerPortSetting = "RALDAVIO_SERVER_PORT";

    private static string ServerRoot()
    {
        return $"http://{IPAddress.Loopback}:{Environment.GetEnvironmentVariable(ServerPortSetting)}";
    }

    public static string BaseAddress() { return ServerRoot() + "/api"; }

    public static string TestBaseAddress() { return ServerRoot() + "/test/api"; }

    public static string CustomItemsPath() { return "/custom/items"; }

    public static string MintedItemsPath() { return "/minted/items"; }

    public static string CustomNamePath() { return "/custom/item/"; }

    public static string MintedNamePath() { return "/minted/item/"; }

    public static string TipJarPath() { return "/tipjar/"; }

    public static string CustomPreviewAddress() { return BaseAddress() + "/custom/previews/{0}"; }

    public static string MintedPreviewAddress() { return BaseAddress() + "/minted/previews/{0}"; }

    public static string TestCustomPreviewAddress() { return TestBaseAddress() + "/custom/previews/{0}"; }

    public static string TestMintedPreviewAddress() { return TestBaseAddress() + "/minted/previews/{0}"; }

    /// <summary>
    /// Every template uses index 0 for category, 1 for count and 2 for page, only in different
    /// orders. Formatting the first one with 3, 20 and 1 gives ?category=3&amp;count=20&amp;page=1.
    /// </summary>
    public static string ItemsQueryFormat1() { return "?category={0}&count={1}&page={2}"; }

    public static string ItemsQueryFormat2() { return "?page={2}&count={1}&category={0}"; }

    public static string ItemsQueryFormat3() { return "?count={1}&category={0}&page={2}"; }

    public static string ItemsQueryFormat4() { return "?category={0}&page={2}&count={1}"; }

    public static string ItemsQueryFormat5() { return "?count={1}&page={2}&category={0}"; }

    /// <summary>
    /// Each of the five returns the same key, which starts with &amp; so it can follow any of the
    /// templates.
    /// </summary>
    public static string DescriptionParameter1() { return "&search="; }

    public static string DescriptionParameter2() { return "&search="; }

    public static string DescriptionParameter3() { return "&search="; }

    public static string DescriptionParameter4() { return "&search="; }

    public static string DescriptionParameter5() { return "&search="; }
}
