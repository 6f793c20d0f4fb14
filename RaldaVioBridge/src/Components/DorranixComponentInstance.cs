/*
 * Runtime components carry an assignable InstanceId, and settings expose one player-tag toggle.
 */
namespace RaldaVio.Bridge.Components
{

    public interface IDorranixRuntimeComponent
    {
        int InstanceId { get; set; }
    }

    public interface IDorranixSettings
    {
        void EnablePlayerTag(bool isEnabled);
    }
}
