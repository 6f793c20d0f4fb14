using System.Collections.Generic;
using UnityEngine;
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;

namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Управление правилами режима полета для локального игрока.
    /// Добавьте этот компонент на GameObject для настройки зон, где полет разрешен или запрещен.
    /// Компонент автоматически отслеживает позицию локального игрока и применяет соответствующие правила манипулирования полетом.
    /// </summary>
    public class DorranixPlayerFlyRules : DorranixPlayerRulesBase<Area>
    {
        /// <summary>
        /// Saved with the scene but hidden from the default inspector. Read and change it through
        /// Areas and the area methods below.
        /// </summary>
        [SerializeField, HideInInspector]
        private List<Area> _areas = new List<Area>();

        /// <summary>
        /// When false, the areas are ignored and flying stays allowed everywhere.
        /// </summary>
        [SerializeField, HideInInspector]
        private bool _disableFlyMode = false;

        private IDorranixPlayerMotion _motion;
        /// <summary>
        /// The last state sent to the motion feature. It only has meaning once _hasAppliedRules is
        /// true.
        /// </summary>
        private bool _lastAppliedFlyModeDisabled;

        /// <summary>
        /// Глобальное состояние отключения режима полета.
        /// </summary>
        public bool DisableFlyMode => _disableFlyMode;

        /// <summary>
        /// Список областей зон, в которых режим полета разрешен при отключенном режиме полета.
        /// </summary>
        public List<Area> Areas => _areas;

        #region Global Settings

        /// <summary>
        /// Устанавливает состояние отключения режима полета.
        /// </summary>
        /// <param name="isDisabled">True для отключения полета, false для включения.</param>
        public void SetDisableFlyModeState(bool isDisabled)
        {
            // Takes effect at the next periodic check, within about 0.1 s, not immediately.
            _disableFlyMode = isDisabled;
        }

        #endregion

        #region Area Management

        /// <summary>
        /// Добавляет новую область правил полета.
        /// </summary>
        /// <param name="pos">Позиция области (центр).</param>
        /// <param name="size">Размер области.</param>
        public void AddArea(Vector3 pos, Vector3 size)
        {
            if (_areas == null) return;
            _areas.Add(new Area(pos, size));
        }

        /// <summary>
        /// Добавляет новую область правил полета.
        /// </summary>
        /// <param name="area">Область правила полета.</param>
        public void AddArea(Area area)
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
        public void UpdateArea(int areaIndex, Vector3 pos, Vector3 size)
        {
            // An out-of-range index is silently ignored, as in RemoveArea and GetArea.
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            _areas[areaIndex] = new Area(pos, size);
        }

        /// <summary>
        /// Обновляет существующую область по индексу.
        /// </summary>
        /// <param name="areaIndex">Индекс области.</param>
        /// <param name="area">Новая область правила полета.</param>
        public void UpdateArea(int areaIndex, Area area)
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
        public Area GetArea(int areaIndex)
        {
            // default(Area) has zero position and zero size, not the 10 x 10 x 10 box of
            // Area.Default().
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return default;
            return _areas[areaIndex];
        }

        #endregion

        #region Abstract Method Implementations

        protected override void OnLocalPlayerAdded(IDorranixPlayer dorranixPlayer)
        {
            // The base call comes first because it caches the body and clears _hasAppliedRules, so
            // the new player receives the state at the next check.
            base.OnLocalPlayerAdded(dorranixPlayer);
            _motion = dorranixPlayer != null ? dorranixPlayer.Features.Motion : null;
        }

        protected override void ApplyCurrentRules()
        {
            // Until a local player with a head is known, nothing is sent and the check simply
            // repeats every interval.
            if (_motion == null || _body?.Head == null)
                return;

            bool targetFlyModeDisabled = _disableFlyMode;

            // Areas only act as exceptions: they allow flying again inside a globally disabled
            // world. The first area that holds the head is enough.
            if (targetFlyModeDisabled)
            {
                // Проверяем, находится ли игрок в зоне, где полет разрешен
                foreach (var area in _areas)
                {
                    if (IsPointInArea(_body.Head.position, area))
                    {
                        targetFlyModeDisabled = false;
                        break;
                    }
                }
            }

            // Avoids re-sending an unchanged state every 0.1 s. The first check after a player is
            // added always sends.
            if (_hasAppliedRules && _lastAppliedFlyModeDisabled == targetFlyModeDisabled)
                return;

            _motion.SetFlyModeDisableState(targetFlyModeDisabled);
            _lastAppliedFlyModeDisabled = targetFlyModeDisabled;
            _hasAppliedRules = true;
        }

        #endregion
    }
}
