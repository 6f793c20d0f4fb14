/*
 * Kinds of runtime component the bridge supports, with NONE as the zero default.
 */
namespace RaldaVio.Bridge.Components
{
    public enum ComponentType
    {
        NONE = 0,
        VIDEO_PLAYER,
        AUDIO_PLAYER,
        BROWSER,
        INVENTORY_ITEM,
        TIP_JAR,
        KEYBOARD,
        CLIMBABLE_SURFACE,
        WORLD_PORTAL
    }
}
