/// <summary>
/// Class wrapping one Message string, null until set.
/// </summary>
public class SocketMessage
{
	public string Message;
}
