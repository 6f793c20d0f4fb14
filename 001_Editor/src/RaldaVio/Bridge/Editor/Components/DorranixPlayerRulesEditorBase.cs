using RaldaVio.Bridge;
using RaldaVio.Bridge.Components;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    public abstract class DorranixPlayerRulesEditorBase<T> : DorranixAreasEditorBase<T>
        where T: MonoBehaviour
    {
        /// <summary>
        /// Player-rule editors pass dark green to Handles before the shared area handles are drawn.
        /// </summary>
        protected override void DrawHandles()
        {
            Handles(Color.darkGreen);
            base.DrawHandles();
        }
    }
}
