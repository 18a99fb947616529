// The engine stand-in's motion hooks (no real engine here): physics, animation and input in Engine.Step and Engine.Reset.
namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void StepPhysics(float pDt) { Physics.Step(pDt); }

        static partial void StepAnimation(float pDt)
        {
            foreach (GameObject g in SceneObjects)
            {
                if (!g.IsActiveForUpdate) continue;
                foreach (Animation a in g.GetComponents<Animation>()) if (a.enabled && g.IsActiveForUpdate) a.Step(pDt);
            }
        }

        static partial void EndFrame()
        {
            Input.EndFrame();
            GUI.EndFrame();
        }

        static partial void ResetMotion()
        {
            Input.Reset();
            Physics.Reset();
            GUI.EndFrame();
            GUI.Shown.Clear();
        }
    }
}
