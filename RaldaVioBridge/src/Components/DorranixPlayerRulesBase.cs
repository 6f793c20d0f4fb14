/*
 * Defines an axis-aligned box and a generic MonoBehaviour base that periodically re-evaluates
 * movement rules for the local player. On Start it subscribes to the players container's
 * local-player event, and the handler caches the player and its body. FixedUpdate accumulates
 * fixed time and calls the subclass's ApplyCurrentRules roughly every 0.1 seconds. Subclasses test
 * the head position with IsPointInArea and keep multipliers within 0..10 via ClampValue.
 */
using System;
using UnityEngine;
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;

namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Представляет прямоугольную область в 3D-пространстве
    /// </summary>
    [Serializable]
    public struct Area : IArea
    {
        /// <summary>
        /// Позиция центра области в мире
        /// </summary>
        public Vector3 Pos;

        /// <summary>
        /// Размер области по всем осям (всегда положительный, минимум 1)
        /// </summary>
        public Vector3 Size;

        public Area(Vector3 pos, Vector3 size)
        {
            Pos = pos;
            // Only this constructor clamps the size, so boxes built through it are at least one
            // unit on each axis.
            Size = ClampSize(size);
        }

        Vector3 IArea.Pos => Pos;

        Vector3 IArea.Size => Size;

        public static Area Default()
        {
            return new Area(Vector3.zero, new Vector3(10f, 10f, 10f));
        }

        public static Vector3 ClampSize(Vector3 size)
        {
            // Vector3.Max works per component, so (0.2, 5, -3) becomes (1, 5, 1).
            return Vector3.Max(Vector3.one, size);
        }
    }

    /// <summary>
    /// Базовый класс для манипулирования параметрами движения локального игрока.
    /// </summary>
    public abstract class DorranixPlayerRulesBase<TArea> : MonoBehaviour where TArea : IArea
    {
        private const float CHECK_INTERVAL = 0.1f;
        private const float MIN_MULTIPLIER_VALUE = 0f;
        private const float MAX_MULTIPLIER_VALUE = 10f;

        protected IDorranixPlayersContainer _container;
        protected IDorranixPlayer _localPlayer;
        protected IDorranixPlayerBody _body;
        protected bool _hasAppliedRules;
        private float _checkTimer;

        /// <summary>
        /// Проверяет, находится ли точка внутри области
        /// </summary>
        protected bool IsPointInArea(Vector3 point, IArea area)
        {
            // Both faces are inclusive: with Pos (0,0,0) and Size (10,10,10) each axis covers
            // -5..5, so a point at x = 5 counts as inside.
            Vector3 halfSize = area.Size * 0.5f;
            return point.x >= area.Pos.x - halfSize.x && point.x <= area.Pos.x + halfSize.x &&
                   point.y >= area.Pos.y - halfSize.y && point.y <= area.Pos.y + halfSize.y &&
                   point.z >= area.Pos.z - halfSize.z && point.z <= area.Pos.z + halfSize.z;
        }

        /// <summary>
        /// Вычисляет применимое значение множителя на основе позиции локального игрока
        /// </summary>
        protected abstract void ApplyCurrentRules();

        /// <summary>
        /// Ограничивает значение множителя минимальным и максимальным значением
        /// </summary>
        public static float ClampValue(float value)
        {
            return Mathf.Clamp(value, MIN_MULTIPLIER_VALUE, MAX_MULTIPLIER_VALUE);
        }

        #region Unity Lifecycle

        private void Start()
        {
            _container = DorranixBridge.PlayersContainer;
            if (_container != null)
            {
                _container.OnLocalPlayerAdded += OnLocalPlayerAdded;
            }
        }

        private void OnDestroy()
        {
            if (_container != null)
            {
                // Unsubscribing stops the container from invoking this handler after the component
                // is destroyed.
                _container.OnLocalPlayerAdded -= OnLocalPlayerAdded;
            }
        }

        protected virtual void OnLocalPlayerAdded(IDorranixPlayer dorranixPlayer)
        {
            _localPlayer = dorranixPlayer;
            _body = dorranixPlayer != null ? dorranixPlayer.References.Body : null;
            // Clearing the flag makes the next ApplyCurrentRules push its values to the new player
            // even if they equal the last applied ones.
            _hasAppliedRules = false;
        }

        private void FixedUpdate()
        {
            // Without a container nothing was subscribed, so no rules are ever evaluated.
            if (_container == null)
                return;

            _checkTimer += Time.fixedDeltaTime;
            if (_checkTimer >= CHECK_INTERVAL)
            {
                // Resetting to zero rather than subtracting the interval discards any overshoot,
                // so checks drift slightly later over time.
                _checkTimer = 0f;
                ApplyCurrentRules();
            }
        }

        #endregion
    }
}
