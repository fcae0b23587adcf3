/// <summary>
/// Which plate the battle scene shows: 0 player, 1 enemy, 2 none (as BattleScene.ViewPlate).
/// </summary>
public enum PlateKind
{
	Player = 0,
	Enemy = 1,
	Off = 2,
}
