using RaldaVio.Bridge.Components;

namespace RaldaVio.ComponentAPI
{
    /// <summary>
    /// Implemented by the host: creates the runtime counterpart of a control component.
    /// </summary>
    public interface IDorranixComponentsFactory
    {
        IDorranixRuntimeComponent CreateComponent(ComponentType componentType, IDorranixControlComponent component);
    }
}
