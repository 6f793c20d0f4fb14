using RaldaVio.Bridge;
using RaldaVio.Bridge.Components;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    public abstract class DorranixPlayerRulesEditorBase<T> : DorranixAreasEditorBase<T>
        where T: MonoBehaviour
    {
        /// <summary>
        /// Player-rule editors set a dark green header before the shared area styles are loaded.
        /// </summary>
        protected override void Init()
        {
            SetColoredHeaderStyle(Color.darkGreen);
            base.Init();
        }
    }
}
