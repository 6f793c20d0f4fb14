/*
 * Holds three movement speed values (non-XR walking, locomotion and non-XR sprint) as globals plus
 * a serialized list of box areas that override them, and sends the effective trio to the local
 * player's motion feature. The class is not partial, so _body and _hasAppliedRules come from the
 * inherited rules base, and ApplyCurrentRules overrides that base's hook. The motion feature is
 * captured when the local player is added. Each apply picks values by the head position, then
 * calls SetMovementSpeed only when the result differs from the last values sent, so repeated
 * applies inside one zone make no motion calls.
 */
using System;
using System.Collections.Generic;
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
    public class DorranixPlayerMovementSpeedRules : DorranixPlayerRulesBase<DorranixPlayerMovementSpeedRules.MovementSpeedArea>
    {
        /// <summary>
        /// Motion feature of the local player, captured in OnLocalPlayerAdded; while it is null,
        /// ApplyCurrentRules does nothing.
        /// </summary>
        private IDorranixPlayerMotion _motion;

        /// <summary>
        /// Global values used whenever the head is in no area; the public setters run them through
        /// ClampValue before storing.
        /// </summary>
        [SerializeField][HideInInspector] private float _globalNonXRSpeed = 1.0f;
        [SerializeField][HideInInspector] private float _globalLocomotionSpeed = 1.0f;
        [SerializeField][HideInInspector] private float _globalNonXRSprintSpeed = 1.0f;
        /// <summary>
        /// Ordered overrides: when several areas contain the head, the one latest in the list wins.
        /// </summary>
        [SerializeField][HideInInspector] private List<MovementSpeedArea> _areas = new List<MovementSpeedArea>();

        /// <summary>
        /// Values last passed to SetMovementSpeed, compared with each new result to skip identical
        /// calls; they mean something only once _hasAppliedRules is true.
        /// </summary>
        private float _lastAppliedNonXRSpeed;
        private float _lastAppliedLocomotionSpeed;
        private float _lastAppliedNonXRSprintSpeed;

        /// <summary>
        /// One box-shaped override, made of its Area plus the three speeds. The constructors clamp
        /// each given speed with ClampValue, and the four-argument forms set the sprint speed to
        /// 1.0f without clamping. A value made with new MovementSpeedArea() or by assigning fields
        /// skips clamping and starts with zeros.
        /// </summary>
        [Serializable]
        public struct MovementSpeedArea : IArea
        {
            public Area Area;
            public float NonXRSpeed;
            public float LocomotionSpeed;
            public float NonXRSprintSpeed;

            public MovementSpeedArea(Vector3 pos, Vector3 size, float nonXRSpeed, float locomotionSpeed, float nonXRSprintSpeed)
            {
                Area = new Area(pos, size);
                NonXRSpeed = ClampValue(nonXRSpeed);
                LocomotionSpeed = ClampValue(locomotionSpeed);
                NonXRSprintSpeed = ClampValue(nonXRSprintSpeed);
            }

            public MovementSpeedArea(Vector3 pos, Vector3 size, float nonXRSpeed, float locomotionSpeed)
            {
                Area = new Area(pos, size);
                NonXRSpeed = ClampValue(nonXRSpeed);
                LocomotionSpeed = ClampValue(locomotionSpeed);
                NonXRSprintSpeed = 1.0f;
            }

            public MovementSpeedArea(Area area, float nonXRSpeed, float locomotionSpeed, float nonXRSprintSpeed)
            {
                Area = area;
                NonXRSpeed = ClampValue(nonXRSpeed);
                LocomotionSpeed = ClampValue(locomotionSpeed);
                NonXRSprintSpeed = ClampValue(nonXRSprintSpeed);
            }

            public MovementSpeedArea(Area area, float nonXRSpeed, float locomotionSpeed)
            {
                Area = area;
                NonXRSpeed = ClampValue(nonXRSpeed);
                LocomotionSpeed = ClampValue(locomotionSpeed);
                NonXRSprintSpeed = 1.0f;
            }

            public Vector3 Pos => Area.Pos;
            public Vector3 Size => Area.Size;

            /// <summary>
            /// Uses Area.Default() with every speed at 1.0f, unlike the all-zero value from the
            /// parameterless struct constructor.
            /// </summary>
            public static MovementSpeedArea Default()
            {
                return new MovementSpeedArea(Area.Default(), 1.0f, 1.0f, 1.0f);
            }
        }

        public float GlobalNonXRSpeed => _globalNonXRSpeed;
        public float GlobalLocomotionSpeed => _globalLocomotionSpeed;
        public float GlobalNonXRSprintSpeed => _globalNonXRSprintSpeed;
        public List<MovementSpeedArea> Areas => _areas;

        /// <summary>
        /// Sets all three global speeds from one value, and each setter clamps its own copy.
        /// </summary>
        public void SetGlobalSpeed(float speed)
        {
            SetGlobalNonXRSpeed(speed);
            SetGlobalLocomotionSpeed(speed);
            SetGlobalNonXRSprintSpeed(speed);
        }

        public void SetGlobalNonXRSpeed(float nonXRSpeed) => _globalNonXRSpeed = ClampValue(nonXRSpeed);
        public void SetGlobalLocomotionSpeed(float locomotionSpeed) => _globalLocomotionSpeed = ClampValue(locomotionSpeed);
        public void SetGlobalNonXRSprintSpeed(float nonXRSprintSpeed) => _globalNonXRSprintSpeed = ClampValue(nonXRSprintSpeed);

        /// <summary>
        /// AddArea overloads append to the end of the list, so a new area takes priority over
        /// earlier overlapping ones; they do nothing when the list is null.
        /// </summary>
        public void AddArea(Vector3 pos, Vector3 size, float nonXRSpeed, float locomotionSpeed, float nonXRSprintSpeed)
        {
            if (_areas == null) return;
            _areas.Add(new MovementSpeedArea(pos, size, nonXRSpeed, locomotionSpeed, nonXRSprintSpeed));
        }

        public void AddArea(Vector3 pos, Vector3 size, float nonXRSpeed, float locomotionSpeed)
        {
            if (_areas == null) return;
            _areas.Add(new MovementSpeedArea(pos, size, nonXRSpeed, locomotionSpeed));
        }

        /// <summary>
        /// Stores the struct as given, so its speeds are clamped only if it was built through one
        /// of its constructors.
        /// </summary>
        public void AddArea(MovementSpeedArea area)
        {
            if (_areas == null) return;
            _areas.Add(area);
        }

        /// <summary>
        /// UpdateArea overloads replace the area in place and keep its priority; an index outside
        /// 0..Count-1 is silently ignored.
        /// </summary>
        public void UpdateArea(int areaIndex, Vector3 pos, Vector3 size, float nonXRSpeed, float locomotionSpeed, float nonXRSprintSpeed)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            _areas[areaIndex] = new MovementSpeedArea(pos, size, nonXRSpeed, locomotionSpeed, nonXRSprintSpeed);
        }

        public void UpdateArea(int areaIndex, Vector3 pos, Vector3 size, float nonXRSpeed, float locomotionSpeed)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            _areas[areaIndex] = new MovementSpeedArea(pos, size, nonXRSpeed, locomotionSpeed);
        }

        public void UpdateArea(int areaIndex, MovementSpeedArea area)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            _areas[areaIndex] = area;
        }

        /// <summary>
        /// Later areas shift down one index, so indices held by callers may point at different
        /// areas afterwards.
        /// </summary>
        public void RemoveArea(int areaIndex)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            _areas.RemoveAt(areaIndex);
        }

        public void ClearAllAreas()
        {
            if (_areas == null) return;
            _areas.Clear();
        }

        /// <summary>
        /// An out-of-range index returns the zero-initialized struct (zero speeds, default Area),
        /// not MovementSpeedArea.Default().
        /// </summary>
        public MovementSpeedArea GetArea(int areaIndex)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return new MovementSpeedArea();
            return _areas[areaIndex];
        }

        /// <summary>
        /// Keeps the base behaviour, then captures the motion feature; a null player leaves _motion
        /// null.
        /// </summary>
        protected override void OnLocalPlayerAdded(IDorranixPlayer dorranixPlayer)
        {
            base.OnLocalPlayerAdded(dorranixPlayer);
            _motion = dorranixPlayer?.Features.Motion;
        }

        /// <summary>
        /// Works out the effective speeds from the head position and sends them only when they
        /// changed.
        /// </summary>
        protected override void ApplyCurrentRules()
        {
            // Without a motion feature there is nothing to apply to, and without a tracked head
            // there is no point to test the areas against.
            if (_motion == null || _body?.Head == null)
            {
                return;
            }

            float resultNonXRSpeed = _globalNonXRSpeed;
            float resultLocomotionSpeed = _globalLocomotionSpeed;
            float resultNonXRSprintSpeed = _globalNonXRSprintSpeed;

            // Example: the head is inside areas 0 and 2 of [A0, A1, A2], so the values end as
            // A2's, because the loop does not stop at the first match; if the head is in none, the
            // globals stay.
            foreach (var area in _areas)
            {
                if (IsPointInArea(_body.Head.position, area.Area))
                {
                    resultNonXRSpeed = area.NonXRSpeed;
                    resultLocomotionSpeed = area.LocomotionSpeed;
                    resultNonXRSprintSpeed = area.NonXRSprintSpeed;
                }
            }

            // Skips the call when the same trio was already sent; until _hasAppliedRules is set,
            // the call always goes through.
            if (_hasAppliedRules &&
                _lastAppliedNonXRSpeed == resultNonXRSpeed &&
                _lastAppliedLocomotionSpeed == resultLocomotionSpeed &&
                _lastAppliedNonXRSprintSpeed == resultNonXRSprintSpeed)
            {
                return;
            }

            _motion.SetMovementSpeed(resultNonXRSpeed, resultLocomotionSpeed, resultNonXRSprintSpeed);
            _lastAppliedNonXRSpeed = resultNonXRSpeed;
            _lastAppliedLocomotionSpeed = resultLocomotionSpeed;
            _lastAppliedNonXRSprintSpeed = resultNonXRSprintSpeed;
            // Marks the cached values as valid for the comparison above.
            _hasAppliedRules = true;
        }
    }
}
