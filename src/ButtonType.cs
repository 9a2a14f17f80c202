/// <summary>
/// 按钮类型
/// </summary>
public enum ButtonType
{
    UIStart
}
