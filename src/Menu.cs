/*
 * Base panel that shows its GameObject on OnEnter and hides it on OnExit; subclasses may override
 * either.
 */
using UnityEngine;

/// <summary>
/// 菜单面板基类：MenuManager 设置 Manager，进入时显示面板，退出时隐藏面板
/// </summary>
public class Menu : MonoBehaviour
{
    public MenuManager Manager;

    public virtual void OnEnter()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnExit()
    {
        gameObject.SetActive(false);
    }
}
