/*
 * Serializable pairs taken by the video player's Initialize: an AudioSource with a positional
 * flag, and a renderer with its material slot index.
 */
using System;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
    [Serializable]
    public struct DorranixAudioSource
    {
        public AudioSource AudioSource;
        public bool PositionalAudio;
    }
    
    [Serializable]
    public struct DorranixRenderTarget
    {
        public MeshRenderer Renderer;
        public int MaterialIndex;
    }
}
