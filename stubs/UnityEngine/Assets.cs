// Stand-ins for Unity's asset types and small engine members the project names (no real engine here).
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    /// A clip's length in seconds is what its file holds: zero for an empty placeholder.
    public class AudioClip : Object { public float length; }
    public class Material : Object { }
    public class Texture : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1.0f;
        public bool loop;
        public bool playOnAwake = true;
        private bool FPlaying;
        private float FStart;

        /// A source that does not loop stops once its clip has played to the end.
        public bool isPlaying { get { return FPlaying && (loop || Time.realtimeSinceStartup - FStart < clip.length); } }

        public void Play() { FPlaying = clip != null; FStart = Time.realtimeSinceStartup; }
        public void Stop() { FPlaying = false; }
        public void Pause() { FPlaying = false; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string pMenu) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type pType) { } }

    /// There is no Java here: every call fails as a missing Java class does.
    public class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string pClassName)
        {
            throw new Exception("java.lang.ClassNotFoundException: " + pClassName);
        }
        public T CallStatic<T>(string pMethod) { return default(T); }
        public void Dispose() { }
    }

    public enum iPhoneMovieControlMode { CancelOnInput }
    public enum iPhoneMovieScalingMode { Fill }

    public static class iPhoneUtils
    {
        /// No screen here: the movie is recorded as played.
        public static void PlayMovie(string pPath, Color pBgColor, iPhoneMovieControlMode pControl, iPhoneMovieScalingMode pScaling)
        {
            Debug.Write("[movie] " + pPath);
        }

        public static void Vibrate() { Debug.Write("[vibrate]"); }
    }
}
