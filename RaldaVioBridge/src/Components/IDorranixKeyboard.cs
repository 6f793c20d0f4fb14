/*
 * Contract for a keyboard bound to a TextMeshPro input field, with settings given at setup and
 * reapplied through ApplySettings.
 */
using TMPro;

namespace RaldaVio.Bridge.Components
{
    public interface IDorranixKeyboard: IDorranixRuntimeComponent
    {
        void Initialize(TMP_InputField inputField, DorranixKeyboardSettings settings);
        void ApplySettings(DorranixKeyboardSettings settings);
        void Clear();
    }
}
