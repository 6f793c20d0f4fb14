using System.Linq;
using ClientStandIn;
using RaldaVio.Bridge.Components;
using UnityEngine;
using Xunit;

namespace Tests.Bridge
{
    public class PlayerRulesTests : BridgeTest
    {
        /// <summary>
        /// Centre shared by every area in these tests; moving the player root here puts it inside
        /// all of them.
        /// </summary>
        private static readonly Vector3 Zone = new Vector3(0f, 0f, 10f);
        /// <summary>
        /// Size passed to every area. Its components stay above the floor the last test shows,
        /// where anything under 1 is raised to 1.
        /// </summary>
        private static readonly Vector3 Size = new Vector3(4f, 4f, 4f);

        /// <summary>
        /// Runs the caller's setup before sending Start, so every component and area exists when
        /// the rules start. The player joins only after Start, at the origin, which lies outside
        /// the areas centred on Zone.
        /// </summary>
        private (GameObject rules, ClientPlayer player) StartRules(System.Action<GameObject> addRules)
        {
            var rules = new GameObject("Rules");
            addRules(rules);
            rules.SendMessage("Start");
            return (rules, Host.Players.AddPlayer("Ann", true, Vector3.zero));
        }

        [Fact]
        public void NineRules_ApplyGlobalValuesOutsideAndAreaValuesInside_AsTheHeadMoves()
        {
            var (rules, ann) = StartRules(go =>
            {
                // Global apply height is on, and the area overrides the two heights with 1.2 and
                // 1.4.
                var height = go.AddComponent<DorranixPlayerAvatarHeightRules>();
                height.SetGlobalApplyHeight(true);
                height.AddArea(Zone, Size, true, 1.2f, 1.4f);
                go.AddComponent<DorranixPlayerCollisionRules>().SetDisableCollisionState(true);
                go.GetComponent<DorranixPlayerCollisionRules>().AddArea(Zone, Size);
                go.AddComponent<DorranixPlayerFlyRules>().SetDisableFlyModeState(true);
                go.GetComponent<DorranixPlayerFlyRules>().AddArea(Zone, Size);
                go.AddComponent<DorranixPlayerGlideRules>().SetDisableGlideState(true);
                go.GetComponent<DorranixPlayerGlideRules>().AddArea(Zone, Size, 3f);
                go.AddComponent<DorranixPlayerGravityRules>().AddArea(Zone, Size, 2f, 3f);
                go.AddComponent<DorranixPlayerJumpRules>().AddArea(Zone, Size, 4f, 5f);
                go.AddComponent<DorranixPlayerMovementSpeedRules>().AddArea(Zone, Size, 6f, 7f, 8f);
                go.AddComponent<DorranixPlayerTagRules>().SetDisablePlayerTagState(true);
                go.GetComponent<DorranixPlayerTagRules>().AddArea(Zone, Size);
                go.AddComponent<DorranixPlayerTeleportationRules>().SetDisableTeleportationState(true);
                // The gradient argument is null, yet the test later expects a non-null ray once
                // this area applies.
                go.GetComponent<DorranixPlayerTeleportationRules>().AddArea(Zone, Size, 9f, 2f, null);
            });

            FixedSteps(rules);
            // Outside every area the global values apply. The disable flags set above hold, and
            // gravity and speed stay at 1 because no global values were set for them.
            Assert.Equal((1.58f, 1.58f), ann.Height);
            Assert.True(ann.CollisionDisabled && ann.FlyModeDisabled && ann.GlideDisabled && ann.TagDisabled && ann.TeleportationDisabled);
            Assert.Equal((1f, 1f), ann.Gravity);
            Assert.Equal((1f, 1f, 1f), ann.MovementSpeed);

            // Placing the root at the area centre puts the player inside all nine areas at once.
            ann.Root.position = Zone;
            FixedSteps(rules);
            Assert.Equal((1.2f, 1.4f), ann.Height);
            // None of the areas re-disables anything, so every disable flag clears inside them.
            Assert.False(ann.CollisionDisabled || ann.FlyModeDisabled || ann.GlideDisabled || ann.TagDisabled || ann.TeleportationDisabled);
            Assert.Equal(3f, ann.GlideSpeed);
            Assert.Equal((2f, 3f), ann.Gravity);
            Assert.Equal((4f, 5f), ann.Jump);
            Assert.Equal((6f, 7f, 8f), ann.MovementSpeed);
            Assert.Equal((9f, 2f), (ann.Teleportation.distance, ann.Teleportation.cooldown));
            Assert.NotNull(ann.Teleportation.ray);
        }

        [Fact]
        public void Rules_SendOnlyOnChange_WhileHeightAndTagSendEveryCheck()
        {
            var (rules, ann) = StartRules(go =>
            {
                go.AddComponent<DorranixPlayerGravityRules>().AddArea(Zone, Size, 2f, 3f);
                go.AddComponent<DorranixPlayerTeleportationRules>();
                // Height and tag rules are added without areas, so only their per-check sends are
                // counted.
                go.AddComponent<DorranixPlayerAvatarHeightRules>().SetGlobalApplyHeight(true);
                go.AddComponent<DorranixPlayerTagRules>();
            });
            var teleportation = rules.GetComponent<DorranixPlayerTeleportationRules>();

            // Two passes run with nothing changed between them. Gravity and teleportation send
            // once, while height and tag send on both passes.
            FixedSteps(rules);
            FixedSteps(rules);
            Assert.Single(ann.Calls, c => c.StartsWith("SetGravity"));
            Assert.Single(ann.Calls, c => c.StartsWith("SetTeleportation("));
            Assert.Equal(2, ann.Calls.Count(c => c.StartsWith("SetHeight")));
            Assert.Equal(2, ann.Calls.Count(c => c.StartsWith("SetPlayerTagDisableState")));

            // The same gradient edited in place still counts as a change.
            var keys = teleportation.GlobalRayGradient.colorKeys;
            keys[0].color = Color.red;
            teleportation.GlobalRayGradient.colorKeys = keys;
            // Entering the zone changes gravity to the area's 2 and 3. Teleportation has no area,
            // so its second send comes from the gradient edit alone.
            ann.Root.position = Zone;
            FixedSteps(rules);
            Assert.Equal(2, ann.Calls.Count(c => c.StartsWith("SetGravity")));
            Assert.Equal(2, ann.Calls.Count(c => c.StartsWith("SetTeleportation(")));
        }

        [Fact]
        public void OverlappingAreas_LastWins_ExceptGlideWhereTheFirstWins()
        {
            var (rules, ann) = StartRules(go =>
            {
                var gravity = go.AddComponent<DorranixPlayerGravityRules>();
                // Both gravity areas cover the same space, and the later one, 3 and 3, is expected
                // to win.
                gravity.AddArea(Zone, Size, 2f, 2f);
                gravity.AddArea(Zone, Size, 3f, 3f);
                var glide = go.AddComponent<DorranixPlayerGlideRules>();
                glide.AddArea(Zone, Size, 2f);
                glide.AddArea(Zone, Size, 3f);
                var speed = go.AddComponent<DorranixPlayerMovementSpeedRules>();
                // The two-value AddArea leaves the third speed at 1, as the (3, 3, 1) result
                // shows.
                speed.AddArea(Zone, Size, 2f, 2f);
                speed.AddArea(Zone, Size, 3f, 3f);
            });
            ann.Root.position = Zone;

            FixedSteps(rules);

            Assert.Equal((3f, 3f), ann.Gravity);
            Assert.Equal((3f, 3f, 1f), ann.MovementSpeed);
            // Glide is the exception: the first area's 2 wins over the later 3.
            Assert.Equal(2f, ann.GlideSpeed);
        }

        [Fact]
        public void Areas_ClampSizesAndValues_AndIgnoreIndicesOutOfRange()
        {
            var jump = new GameObject().AddComponent<DorranixPlayerJumpRules>();
            var height = new GameObject().AddComponent<DorranixPlayerAvatarHeightRules>();

            // Size components below 1 rise to 1, so (0.5, 3, -2) becomes (1, 3, 1). Jump values
            // are held to 0..10, so 12 becomes 10 and -1 becomes 0.
            jump.AddArea(Vector3.zero, new Vector3(0.5f, 3f, -2f), 12f, -1f);
            // The single global setter writes both the non-XR and the XR jump, and both are held
            // at 10.
            jump.SetGlobalJump(25f);
            // Height has a floor of 0.6 for the global value and a ceiling of 5 for areas, as the
            // 0.3 and 7 inputs show.
            height.SetGlobalNonXRHeight(0.3f);
            height.AddArea(Vector3.zero, Vector3.one, true, 7f, 1f);
            // Index 3 and index -1 are out of range, so this update and the next removal change
            // nothing and one area remains.
            jump.UpdateArea(3, Zone, Size, 1f, 1f);
            jump.RemoveArea(-1);

            Assert.Equal(new Vector3(1f, 3f, 1f), jump.GetArea(0).Size);
            Assert.Equal((10f, 0f), (jump.GetArea(0).NonXRJump, jump.GetArea(0).XRJump));
            Assert.Equal((10f, 10f), (jump.GlobalNonXRJump, jump.GlobalXRJump));
            Assert.Equal(0.6f, height.GlobalNonXRHeight);
            Assert.Equal(5f, height.GetArea(0).NonXRHeight);
            Assert.Single(jump.Areas);
            // Reading past the end gives an area whose jump is 0 instead of throwing.
            Assert.Equal(0f, jump.GetArea(1).NonXRJump);
            jump.UpdateArea(0, Zone, Size, 1f, 2f);
            Assert.Equal(Zone, jump.GetArea(0).Pos);
            jump.ClearAllAreas();
            Assert.Empty(jump.Areas);
        }
    }
}
