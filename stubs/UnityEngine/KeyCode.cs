// Stand-in for UnityEngine.KeyCode (the keys the game's scripts ask for; Unity's numbering).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        P = 112,
        Q = 113,
        Joystick1Button0 = 350,
        Joystick1Button1 = 351,
        Joystick1Button2 = 352
    }
}
