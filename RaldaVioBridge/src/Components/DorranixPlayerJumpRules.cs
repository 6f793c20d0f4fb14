using System.Collections.Generic;
using UnityEngine;
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;

namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Управление правилами прыжка для локального игрока.
    /// Добавьте этот компонент на GameObject для настройки зон, где прыжок работает по-разному на не-XR и XR платформах.
    /// Компонент автоматически отслеживает позицию локального игрока и применяет соответствующие правила манипулирования прыжком.
    /// </summary>
    public class DorranixPlayerJumpRules : DorranixPlayerRulesBase<DorranixPlayerJumpRules.JumpArea>
    {
        /// <summary>
        /// One box with separate jump multipliers for non-XR and XR players. The constructors clamp
        /// each to 0..10.
        /// </summary>
        [System.Serializable]
        public struct JumpArea : IArea
        {
            public Area Area;
            public float NonXRJump;
            public float XRJump;

            public JumpArea(Vector3 pos, Vector3 size, float nonXRJump, float XRJump)
            {
                Area = new Area(pos, size);
                NonXRJump = ClampValue(nonXRJump);
                // this. is needed because the parameter has the same name as the field. Without it
                // the field would stay at 0.
                this.XRJump = ClampValue(XRJump);
            }

            public JumpArea(Area area, float nonXRJump, float XRJump)
            {
                Area = area;
                NonXRJump = ClampValue(nonXRJump);
                this.XRJump = ClampValue(XRJump);
            }

            public Vector3 Pos => Area.Pos;

            public Vector3 Size => Area.Size;

            public static JumpArea Default()
            {
                // Jump multiplier 1 on both platforms over a 10 x 10 x 10 box at the origin.
                return new JumpArea(Area.Default(), 1f, 1f);
            }
        }

        [SerializeField, HideInInspector]
        private List<JumpArea> _areas = new List<JumpArea>();

        [SerializeField, HideInInspector]
        private float _globalNonXRJump = 1f;

        [SerializeField, HideInInspector]
        private float _globalXRJump = 1f;

        private IDorranixPlayerMotion _motion;
        private float _lastAppliedNonXRJump;
        private float _lastAppliedXRJump;

        /// <summary>
        /// Глобальная настройка прыжка для не-XR платформ.
        /// </summary>
        public float GlobalNonXRJump => _globalNonXRJump;

        /// <summary>
        /// Глобальная настройка прыжка для XR платформ.
        /// </summary>
        public float GlobalXRJump => _globalXRJump;

        /// <summary>
        /// Список областей зон, в которых прыжок работает по-разному на не-XR и XR платформах.
        /// </summary>
        public List<JumpArea> Areas => _areas;

        #region Global Settings

        /// <summary>
        /// Устанавливает глобальную настройку прыжка.
        /// </summary>
        /// <param name="jump">Глобальная настройка прыжка для обеих платформ (по умолчанию 1, макс 10, мин 0).</param>
        public void SetGlobalJump(float jump)
        {
            // Both platforms get the same clamped value. For example, 12 sets both to 10.
            SetGlobalNonXRJump(jump);
            SetGlobalXRJump(jump);
        }

        /// <summary>
        /// Устанавливает глобальную настройку прыжка для не-XR платформ.
        /// </summary>
        /// <param name="nonXRJump">Глобальная настройка прыжка для не-XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        public void SetGlobalNonXRJump(float nonXRJump)
        {
            _globalNonXRJump = ClampValue(nonXRJump);
        }

        /// <summary>
        /// Устанавливает глобальную настройку прыжка для XR платформ.
        /// </summary>
        /// <param name="XRJump">Глобальная настройка прыжка для XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        public void SetGlobalXRJump(float XRJump)
        {
            _globalXRJump = ClampValue(XRJump);
        }

        #endregion

        #region Area Management

        /// <summary>
        /// Добавляет новую область прыжка.
        /// </summary>
        /// <param name="pos">Позиция области (центр).</param>
        /// <param name="size">Размер области.</param>
        /// <param name="nonXRJump">Прыжок для не-XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        /// <param name="XRJump">Прыжок для XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        public void AddArea(Vector3 pos, Vector3 size, float nonXRJump, float XRJump)
        {
            if (_areas == null) return;
            _areas.Add(new JumpArea(pos, size, nonXRJump, XRJump));
        }

        /// <summary>
        /// Добавляет новую область прыжка.
        /// </summary>
        /// <param name="area">Область правила прыжка.</param>
        public void AddArea(JumpArea area)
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
        /// <param name="nonXRJump">Новый прыжок для не-XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        /// <param name="XRJump">Новый прыжок для XR платформ (по умолчанию 1, макс 10, мин 0).</param>
        public void UpdateArea(int areaIndex, Vector3 pos, Vector3 size, float nonXRJump, float XRJump)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            // Builds a new struct, so the size is raised to at least 1 per axis and both jumps are
            // clamped again.
            _areas[areaIndex] = new JumpArea(pos, size, nonXRJump, XRJump);
        }

        /// <summary>
        /// Обновляет существующую область по индексу.
        /// </summary>
        /// <param name="areaIndex">Индекс области.</param>
        /// <param name="area">Новая область правила прыжка.</param>
        public void UpdateArea(int areaIndex, JumpArea area)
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
        public JumpArea GetArea(int areaIndex)
        {
            // default(JumpArea) has zero jump values and a zero-size area, unlike
            // JumpArea.Default().
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return default;
            return _areas[areaIndex];
        }

        #endregion

        #region Abstract Method Implementations

        protected override void OnLocalPlayerAdded(IDorranixPlayer dorranixPlayer)
        {
            // Calls the base first so the body reference and the cleared _hasAppliedRules are in
            // place before _motion is set.
            base.OnLocalPlayerAdded(dorranixPlayer);
            _motion = dorranixPlayer != null ? dorranixPlayer.Features.Motion : null;
        }

        protected override void ApplyCurrentRules()
        {
            if (_motion == null || _body?.Head == null)
                return;

            // The global pair is used when the head is inside no area.
            float targetNonXRJump = _globalNonXRJump;
            float targetXRJump = _globalXRJump;

            // Проверяем, находится ли игрок в любой из определенных зон
            foreach (var area in _areas)
            {
                // Every area is checked without breaking, so among overlapping areas the last one
                // in the list decides both values.
                if (IsPointInArea(_body.Head.position, area.Area))
                {
                    targetNonXRJump = area.NonXRJump;
                    targetXRJump = area.XRJump;
                }
            }

            // Skips only when both values match the last applied pair. After a new local player is
            // added, the first check always sends.
            if (_hasAppliedRules && _lastAppliedNonXRJump == targetNonXRJump && _lastAppliedXRJump == targetXRJump)
                return;

            // The pair is sent as one call, and the cached pair is updated only after it.
            _motion.SetJump(targetNonXRJump, targetXRJump);
            _lastAppliedNonXRJump = targetNonXRJump;
            _lastAppliedXRJump = targetXRJump;
            _hasAppliedRules = true;
        }

        #endregion
    }
}
