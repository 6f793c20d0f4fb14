/*
 * Contract for scene environment settings: skybox material, sun light, one ambient lighting setter
 * per ambient mode, and UpdateEnvironment.
 */
using UnityEngine;

namespace RaldaVio.Bridge.Environment
{
    public interface IDorranixEnvironment
    {
        void SetSkybox(Material skybox);
        void SetSunSource(Light light);
        void SetAmbientModeSkybox(float intensity);
        void SetAmbientModeGradient(Color skyColor, Color equatorColor, Color groundColor);
        void SetAmbientModeColor(Color lightColor);
        void UpdateEnvironment();
    }
}
