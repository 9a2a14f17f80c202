/*
 * Holds a button type for UI data and shared string names for button events.
 */
using UnityEngine;

public class UIData
{
    public ButtonType type;        
}
public class UIButtonEvent
{
    public static string StartGame = "StartGame";
    public static string GameOVer = "GameOVer";
    public static string ResetButton = "ResetButton";
    public static string ButtonDown = "ButtonDown"; 
}
