using System.Collections.Generic;
using UnityEngine;
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;

namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Управление правилами планирования для локального игрока.
    /// Добавьте этот компонент на GameObject для настройки зон, где планирование разрешено или запрещено.
    /// Компонент автоматически отслеживает позицию локального игрока и применяет соответствующие правила манипулирования планированием.
    /// </summary>
    public class DorranixPlayerGlideRules : DorranixPlayerRulesBase<DorranixPlayerGlideRules.GlideArea>
    {
        /// <summary>
        /// One box with its own glide speed. The constructors clamp the speed to 0..10, so 12
        /// becomes 10 and -1 becomes 0.
        /// </summary>
        [System.Serializable]
        public struct GlideArea : IArea
        {
            public Area Area;
            public float Speed;

            public GlideArea(Vector3 pos, Vector3 size, float speed)
            {
                Area = new Area(pos, size);
                Speed = ClampValue(speed);
            }

            public GlideArea(Area area, float speed)
            {
                Area = area;
                Speed = ClampValue(speed);
            }

            public Vector3 Pos => Area.Pos;

            public Vector3 Size => Area.Size;

            /// <summary>
            /// Glide speed 1 over a 10 x 10 x 10 box centred at the origin.
            /// </summary>
            public static GlideArea Default()
            {
                return new GlideArea(Area.Default(), 1f);
            }
        }

        [SerializeField, HideInInspector]
        private List<GlideArea> _areas = new List<GlideArea>();

        [SerializeField, HideInInspector]
        private bool _disableGlide = false;

        /// <summary>
        /// Clamped to 0..10 by SetGlobalSpeed. Used when the head is outside every area.
        /// </summary>
        [SerializeField, HideInInspector]
        private float _globalSpeed = 1f;

        private IDorranixPlayerMotion _motion;
        private bool _lastAppliedGlideDisabled;
        /// <summary>
        /// Recorded even while glide is disabled and no speed was sent.
        /// </summary>
        private float _lastAppliedSpeed;

        /// <summary>
        /// Глобальное состояние отключения планирования.
        /// </summary>
        public bool DisableGlide => _disableGlide;

        /// <summary>
        /// Глобальная настройка скорости скольжения.
        /// </summary>
        public float GlobalSpeed => _globalSpeed;

        /// <summary>
        /// Список областей зон, в которых планирование разрешено при отключенном планировании.
        /// </summary>
        public List<GlideArea> Areas => _areas;

        #region Global Settings

        /// <summary>
        /// Устанавливает состояние отключения планирования.
        /// </summary>
        /// <param name="isDisabled">True для отключения планирования, false для включения.</param>
        public void SetDisableGlideState(bool isDisabled)
        {
            _disableGlide = isDisabled;
        }

        /// <summary>
        /// Устанавливает глобальную настройку скорости скольжения.
        /// </summary>
        /// <param name="speed">Глобальная настройка скорости (по умолчанию 1, макс 10, мин 0).</param>
        public void SetGlobalSpeed(float speed)
        {
            // For example, 25 is stored as 10 and -4 as 0.
            _globalSpeed = ClampValue(speed);
        }

        #endregion

        #region Area Management

        /// <summary>
        /// Добавляет новую область скольжения.
        /// </summary>
        /// <param name="pos">Позиция области (центр).</param>
        /// <param name="size">Размер области.</param>
        /// <param name="speed">Скорость скольжения в области (по умолчанию 1, макс 10, мин 0).</param>
        public void AddArea(Vector3 pos, Vector3 size, float speed)
        {
            if (_areas == null) return;
            _areas.Add(new GlideArea(pos, size, speed));
        }

        /// <summary>
        /// Добавляет новую область скольжения.
        /// </summary>
        /// <param name="area">Область правила скольжения.</param>
        public void AddArea(GlideArea area)
        {
            if (_areas == null) return;
            _areas.Add(area);
        }

        /// <summary>
        /// Обновляет существующую область по индексу.
        /// </summary>
        /// <param name="areaIndex">Индекс области.</param>
        /// <param name="pos">Новая позиция области (центр).</param>
        /// <param name="size">Новый размер области.</param>
        /// <param name="speed">Новая скорость скольжения в области (по умолчанию 1, макс 10, мин 0).</param>
        public void UpdateArea(int areaIndex, Vector3 pos, Vector3 size, float speed)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            // Builds a new struct, so the size and speed are clamped again.
            _areas[areaIndex] = new GlideArea(pos, size, speed);
        }

        /// <summary>
        /// Обновляет существующую область по индексу.
        /// </summary>
        /// <param name="areaIndex">Индекс области.</param>
        /// <param name="area">Новая область правила скольжения.</param>
        public void UpdateArea(int areaIndex, GlideArea area)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            _areas[areaIndex] = area;
        }

        /// <summary>
        /// Удаляет область по индексу.
        /// </summary>
        /// <param name="areaIndex">Индекс области для удаления.</param>
        public void RemoveArea(int areaIndex)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            _areas.RemoveAt(areaIndex);
        }

        /// <summary>
        /// Очищает все области.
        /// </summary>
        public void ClearAllAreas()
        {
            if (_areas == null) return;
            _areas.Clear();
        }

        /// <summary>
        /// Получает область по индексу.
        /// </summary>
        /// <param name="areaIndex">Индекс области.</param>
        /// <returns>Область по указанному индексу или дефолтная область если индекс неверен.</returns>
        public GlideArea GetArea(int areaIndex)
        {
            // default(GlideArea) has speed 0 and a zero-size area, unlike GlideArea.Default().
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return default;
            return _areas[areaIndex];
        }

        #endregion

        #region Abstract Method Implementations

        protected override void OnLocalPlayerAdded(IDorranixPlayer dorranixPlayer)
        {
            base.OnLocalPlayerAdded(dorranixPlayer);
            _motion = dorranixPlayer != null ? dorranixPlayer.Features.Motion : null;
        }

        protected override void ApplyCurrentRules()
        {
            if (_motion == null || _body?.Head == null)
                return;

            bool targetGlideDisabled = _disableGlide;
            float targetSpeed = _globalSpeed;

            // Проверяем, находится ли игрок в любой из определенных зон
            foreach (var area in _areas)
            {
                // Unlike the fly rules, a containing area applies even when glide is globally
                // enabled, and its speed replaces the global one. When areas overlap, the first
                // one in list order wins.
                if (IsPointInArea(_body.Head.position, area))
                {
                    targetGlideDisabled = false;
                    targetSpeed = area.Speed;
                    break;
                }
            }

            // While glide stays disabled, speed changes do not matter and nothing is re-sent.
            // While it stays enabled, only a new speed triggers a send.
            if (_hasAppliedRules && _lastAppliedGlideDisabled == targetGlideDisabled)
            {
                if (targetGlideDisabled || _lastAppliedSpeed == targetSpeed)
                    return;
            }

            // The disable state is sent first. Speed is sent only when gliding is allowed.
            _motion.SetGlideDisableState(targetGlideDisabled);
            if (!targetGlideDisabled)
            {
                _motion.SetGlideSpeed(targetSpeed);
            }

            _lastAppliedGlideDisabled = targetGlideDisabled;
            _lastAppliedSpeed = targetSpeed;
            _hasAppliedRules = true;
        }

        #endregion
    }
}
