/// <summary>
/// Plain record of a mission's id, texts, image and a showtarget flag.
/// </summary>
public struct gameMission
{
	public int id;
	public string name;
	public string targetid;
	public string note1;
	public string note2;
	public string image;
	public bool showtarget;
}
