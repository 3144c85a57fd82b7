/// <summary>
/// Class holding a notice's title and content strings, both null when unset.
/// </summary>
public class NoticeInfo
{
	public string title;
	public string content;
}
