/// <summary>
/// 关卡结算面板序号（MyNPCController.LevelAccount）
/// </summary>
public static class LevelResultType
{
    public const int Lose = 2;
}
