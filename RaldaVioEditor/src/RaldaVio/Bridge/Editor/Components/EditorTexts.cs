/*
 * Supplies the jump rules inspector's labels. Each method returns a fixed literal, so the same
 * call always gives the same text.
 */
namespace RaldaVio.Bridge.Editor.Components
{
    /// <summary>
    /// Labels of the jump rules inspector.
    /// </summary>
    public static class EditorTexts
    {
        public static string SceneTitle() => "Jump";
        public static string AreasFoldout() => "Jump Areas";
        public static string Areas() => "Areas";
        public static string Position() => "Position";
        public static string Size() => "Size";
        public static string GlobalNonXRJump() => "Global Non-XR Jump";
        public static string GlobalXRJump() => "Global XR Jump";
        /// <summary>
        /// NonXRJump and XRJump are the labels without the Global prefix.
        /// </summary>
        public static string NonXRJump() => "Non-XR Jump";
        public static string XRJump() => "XR Jump";
    }
}
