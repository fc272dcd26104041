/// <summary>
/// Branch numbers of LocationSchema.Branch that mean something to the game: a side mission, which
/// needs no particular weapon. Branch 0 is the main branch.
/// </summary>
public static class FightBranch
{
	public const int side = 1;
}
