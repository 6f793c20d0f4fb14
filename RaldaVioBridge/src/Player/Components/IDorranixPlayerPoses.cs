/*
 * Defines the selectable player poses and the call that applies one.
 */
namespace RaldaVio.Bridge.Player.Components
{
    public enum PoseType
    {
        /// <summary>
        /// None has value -1, outside the 0 to 10 range of the real poses.
        /// </summary>
        None = -1,
        SittingStraight = 0,
        SittingCrossedLegs = 1,
        Meditation = 2,
        SittingKneesApart = 3,
        Kneeling = 4,
        Squat = 5,
        ProneForward = 6,
        ProneRelax = 7,
        LayDownBack = 8,
        SittingFloor = 9,
        SittingCoolOnFloor = 10,
    }
    public interface IDorranixPlayerPoses
    {
        void SetPose(PoseType pose);
    }
}
