/*
 * Setting stops the device screen from sleeping once it is called.
 */
using UnityEngine;

public class GameSetting
{
    public static void Setting()
    {
        //设置常亮
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
