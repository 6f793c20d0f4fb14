// Stand-in for Unity's Vector2 (UnityEngine): the division the item window uses to centre itself.
namespace UnityEngine
{
    public partial struct Vector2
    {
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    }
}
