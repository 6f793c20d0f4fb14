/*
 * Contract for a portal bound to a world id, with calls to hide it, request a transition, report
 * whether the player is in its area, and Clear.
 */
namespace RaldaVio.Bridge.Components
{
    public interface IDorranixWorldPortal : IDorranixRuntimeComponent
    {
        void Initialize(int worldId, bool isPortalHidden);
        void SetWorld(int worldId);
        void SetPortalHidden(bool isHidden);
        void RequestTransition();
        void SetPlayerInArea(bool isInArea);
        void Clear();
    }
}
