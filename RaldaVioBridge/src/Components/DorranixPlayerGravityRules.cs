using System.Collections.Generic;
using UnityEngine;
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;

namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Управление правилами гравитации для локального игрока.
    /// Добавьте этот компонент на GameObject для настройки зон, где гравитация отличается для не-XR платформ и XR платформ.
    /// Компонент автоматически отслеживает позицию локального игрока и применяет соответствующие правила манипулирования гравитацией.
    /// </summary>
    public class DorranixPlayerGravityRules : DorranixPlayerRulesBase<DorranixPlayerGravityRules.GravityArea>
    {
        /// <summary>
        /// One box with separate multipliers for non-XR and XR players. The constructors clamp each
        /// to 0..10.
        /// </summary>
        [System.Serializable]
        public struct GravityArea : IArea
        {
            public Area Area;
            public float NonXRGravity;
            public float XRGravity;

            public GravityArea(Vector3 pos, Vector3 size, float nonXRGravity, float XRGravity)
            {
                Area = new Area(pos, size);
                NonXRGravity = ClampValue(nonXRGravity);
                // this. is required because the parameter shares the field's name; without it the
                // parameter would be assigned to itself and the field left at 0.
                this.XRGravity = ClampValue(XRGravity);
            }

            public GravityArea(Area area, float nonXRGravity, float XRGravity)
            {
                Area = area;
                NonXRGravity = ClampValue(nonXRGravity);
                this.XRGravity = ClampValue(XRGravity);
            }

            public Vector3 Pos => Area.Pos;

            public Vector3 Size => Area.Size;

            public static GravityArea Default()
            {
                // Multiplier 1 on both platforms over a 10 x 10 x 10 box at the origin.
                return new GravityArea(Area.Default(), 1f, 1f);
            }
        }

        [SerializeField, HideInInspector]
        private List<GravityArea> _areas = new List<GravityArea>();

        [SerializeField, HideInInspector]
        private float _globalNonXRGravity = 1f;

        [SerializeField, HideInInspector]
        private float _globalXRGravity = 1f;

        private IDorranixPlayerMotion _motion;
        /// <summary>
        /// Compared with exact float equality against the values picked in ApplyCurrentRules, so
        /// any change, however small, causes a re-send.
        /// </summary>
        private float _lastAppliedNonXRGravity;
        private float _lastAppliedXRGravity;

        /// <summary>
        /// Глобальная настройка гравитации для не-XR платформ.
        /// </summary>
        public float GlobalNonXRGravity => _globalNonXRGravity;

        /// <summary>
        /// Глобальная настройка гравитации для XR платформ.
        /// </summary>
        public float GlobalXRGravity => _globalXRGravity;

        /// <summary>
        /// Список областей зон, в которых гравитация различна для не-XR платформ и XR платформ.
        /// </summary>
        public List<GravityArea> Areas => _areas;

        #region Global Settings

        /// <summary>
        /// Устанавливает глобальную настройку гравитации.
        /// </summary>
        /// <param name="gravity">Глобальная настройка гравитации для обеих платформ (по умолчанию 1, макс 10, мин 0).</param>
        public void SetGlobalGravity(float gravity)
        {
            // Both fields receive the same clamped value. For example, 15 sets both to 10 and -3
            // sets both to 0.
            SetGlobalNonXRGravity(gravity);
            SetGlobalXRGravity(gravity);
        }

        /// <summary>
        /// Устанавливает глобальную настройку гравитации для не-XR платформ.
        /// </summary>
        /// <param name="nonXRGravity">Глобальная настройка гравитации для не-XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        public void SetGlobalNonXRGravity(float nonXRGravity)
        {
            _globalNonXRGravity = ClampValue(nonXRGravity);
        }

        /// <summary>
        /// Устанавливает глобальную настройку гравитации для XR платформ.
        /// </summary>
        /// <param name="XRGravity">Глобальная настройка гравитации для XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        public void SetGlobalXRGravity(float XRGravity)
        {
            _globalXRGravity = ClampValue(XRGravity);
        }

        #endregion

        #region Area Management

        /// <summary>
        /// Добавляет новую область гравитации.
        /// </summary>
        /// <param name="pos">Позиция области (центр).</param>
        /// <param name="size">Размер области.</param>
        /// <param name="nonXRGravity">Гравитация для не-XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        /// <param name="XRGravity">Гравитация для XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        public void AddArea(Vector3 pos, Vector3 size, float nonXRGravity, float XRGravity)
        {
            if (_areas == null) return;
            _areas.Add(new GravityArea(pos, size, nonXRGravity, XRGravity));
        }

        /// <summary>
        /// Добавляет новую область гравитации.
        /// </summary>
        /// <param name="area">Область правила гравитации.</param>
        public void AddArea(GravityArea area)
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
        /// <param name="nonXRGravity">Новая гравитация для не-XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        /// <param name="XRGravity">Новая гравитация для XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        public void UpdateArea(int areaIndex, Vector3 pos, Vector3 size, float nonXRGravity, float XRGravity)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            _areas[areaIndex] = new GravityArea(pos, size, nonXRGravity, XRGravity);
        }

        /// <summary>
        /// Обновляет существующую область по индексу.
        /// </summary>
        /// <param name="areaIndex">Индекс области.</param>
        /// <param name="area">Новая область правила гравитации.</param>
        public void UpdateArea(int areaIndex, GravityArea area)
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
        public GravityArea GetArea(int areaIndex)
        {
            // default(GravityArea) has zero multipliers and a zero-size area, unlike
            // GravityArea.Default().
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return default;
            return _areas[areaIndex];
        }

        #endregion

        #region Abstract Method Implementations

        protected override void OnLocalPlayerAdded(IDorranixPlayer dorranixPlayer)
        {
            base.OnLocalPlayerAdded(dorranixPlayer);
            // The base call runs first so that _body is set and _hasAppliedRules is cleared before
            // the motion feature is cached.
            _motion = dorranixPlayer != null ? dorranixPlayer.Features.Motion : null;
        }

        protected override void ApplyCurrentRules()
        {
            if (_motion == null || _body?.Head == null)
                return;

            // The global pair applies when the head is outside every area.
            float targetNonXRGravity = _globalNonXRGravity;
            float targetXRGravity = _globalXRGravity;

            // Проверяем, находится ли игрок в любой из определенных зон
            foreach (var area in _areas)
            {
                // There is no break, so every area is tested and the last containing one in list
                // order wins. A later entry overrides an earlier overlapping one, and both values
                // always come from the same area.
                if (IsPointInArea(_body.Head.position, area.Area))
                {
                    targetNonXRGravity = area.NonXRGravity;
                    targetXRGravity = area.XRGravity;
                }
            }

            // Sends again only when either value differs from the last applied pair. The first
            // check after a player is added always sends.
            if (_hasAppliedRules && _lastAppliedNonXRGravity == targetNonXRGravity && _lastAppliedXRGravity == targetXRGravity)
                return;

            // Both values are passed together. The choice between XR and non-XR is not made in
            // this component.
            _motion.SetGravity(targetNonXRGravity, targetXRGravity);
            _lastAppliedNonXRGravity = targetNonXRGravity;
            _lastAppliedXRGravity = targetXRGravity;
            _hasAppliedRules = true;
        }

        #endregion
    }
}
