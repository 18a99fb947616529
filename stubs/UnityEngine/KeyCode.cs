// Stand-in for Unity's KeyCode (no real engine here): the keys the code asks for (Escape is Android's back key).
namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }
}
