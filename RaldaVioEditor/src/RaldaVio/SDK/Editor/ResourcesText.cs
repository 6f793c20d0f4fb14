/*
 * Holds the fixed texts of the item selection window, including a failure message for the item
 * service.
 */
namespace RaldaVio.SDK.Editor
{
    /// <summary>
    /// Texts of the item selection window.
    /// </summary>
    public static class ResourcesText
    {
        public const string SelectAvatarItemMenu = "Select Item";
        public const string Search = "Search";
        public const string Avatar = "Avatar";
        public const string Stage = "Stage";
        public const string ServiceFailed = "The item service failed to answer.";
    }
}
