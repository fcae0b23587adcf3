/// <summary>
/// Scene identifiers from _Scene_None at zero up to _Scene_Max.
/// </summary>
public enum GameScene
{
    _Scene_None = 0,
    _Scene_First,
    _Scene_OutGame,
    _Scene_InGame,
    _Scene_Tutorial,
    _Scene_NetGame,
    _Scene_Max,
};
