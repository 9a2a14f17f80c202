/// <summary>
/// 游戏状态
/// </summary>
public enum GameStage
{
    StartGame,
    Appear,
    Fight,
    Fly
}
