/// <summary>
/// Plain record of a balloon's hp, point, animation and sound names, plus combo and followlevel
/// flags.
/// </summary>
public struct BalloonAtt
{
	public int id;
	public string name;
	public int hp;
	public string chinesename;
	public string poanim;
	public string flyanim;
	public int point;
	public string posound;
	public string hitanim;
	public string idleanim;
	public bool combo;
	public bool followlevel;
}
