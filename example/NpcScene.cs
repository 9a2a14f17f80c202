// The NPC fight scene (written by the host; filled in below).
public static class NpcScene
{
    public static void Setup()
    {
    }
}
