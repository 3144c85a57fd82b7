/// <summary>
/// Class whose three skill levels each start at 1, not 0.
/// </summary>
public class SkillInfo
{
	public int redSkillLevel = 1;
	public int blueSkillLevel = 1;
	public int yellowSkillLevel = 1;
}
