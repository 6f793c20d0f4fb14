// Stand-in for Unity's KeyCode (UnityEngine): the keys the UI Toolkit events carry here.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        A = 97,
        KeypadEnter = 271,
    }
}
