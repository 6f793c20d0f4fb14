/*
 * Contract for a tip jar set up with a width and height and released through Clear.
 */
namespace RaldaVio.Bridge.Components
{
    public interface IDorranixTipJar : IDorranixRuntimeComponent
    {
        void Initialize(float width, float height);
        void Clear();
    }
}
