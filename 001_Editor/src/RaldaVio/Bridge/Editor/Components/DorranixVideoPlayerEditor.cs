using RaldaVio.Bridge.Components;
using RaldaVio.SDK;
using UnityEditor;
using UnityEngine;
using Application = UnityEngine.Device.Application;
using HeaderAttribute = UnityEngine.HeaderAttribute;

namespace RaldaVio.Bridge.Editor.Components
{
    /// <summary>
    /// Inspector for the video player, drawn with the same dark blue title as the other components.
    /// </summary>
    [CustomEditor(typeof(DorranixVideoPlayer))]
    public class DorranixVideoPlayerEditor : DorranixCustomEditor<DorranixVideoPlayer>
    {
        private SerializedProperty _onEventReceived;
        private SerializedProperty _link;
        private SerializedProperty _autoPlay;
        private SerializedProperty _loop;
        private SerializedProperty _volume;
        private SerializedProperty _useNativeControls;
        private SerializedProperty _enableAdditionalRenderTargets;
        private SerializedProperty _additionalRenderTargets;
        private SerializedProperty _enableAdditionalAudioSources;
        private SerializedProperty _additionalAudioSources;
        private DorranixVideoPlayerAudioSettings _audioSettings;

        protected override void DrawTitle()
        {
            DrawTitle(Color.darkBlue);
        }


        /// <summary>
        /// Looks only on the target's own GameObject, not on parents or children. Returns false
        /// when no audio settings component is attached there.
        /// </summary>
        private bool TryGetAudioSettings(out DorranixVideoPlayerAudioSettings audioSettings)
        {
            return _target.gameObject.TryGetComponent(out audioSettings);
        }
    }
}
