/// <summary>
/// Holds a nickname, score, rank and gap as plain public fields.
/// </summary>
public class TargetInfo
{
	public string Nickname;
	public int	  Score;
	public int	  Rank;
	public int	  Gap;
}
