/// <summary>
/// Holds only _Stage_None at zero and the _Stage_Max end marker.
/// </summary>
public enum GameStage
{
    _Stage_None = 0,
    _Stage_Max,
};
