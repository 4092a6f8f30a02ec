// Scene 0: the splash, a full-screen texture whose script loads the main scene.
using UnityEngine;

namespace Host
{
    public static class SplashScene
    {
        public static void Build()
        {
            GameObject cam = Host.Build.Go("Main Camera");
            cam.tag = "MainCamera";
            cam.Add<Camera>();
            GameObject splash = Host.Build.Go("UI Root (2D)/Camera/Splash");
            splash.Add<UITexture>();
            splash.Add<GUI_SplashScreen>();
        }
    }
}
