/*
 * Lists scene tags as an enum; GetTagStr returns each member's name, e.g. "MainCamera".
 */
namespace Talmeria.Up {
public class Tags
{
	public enum Tag
	{
		Untagged,
		MainCamera,
		EffectCamera2D,
		EffectCamera3D,
	}

	public static string GetTagStr( Tag tag )
	{
		return tag.ToString();
	}
}
} // namespace Talmeria.Up
