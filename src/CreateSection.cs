/// <summary>
/// A span from x1 to x2: a time window (seconds) or a lane's x range.
/// </summary>
public struct CreateSection
{
	public float x1;
	public float x2;

	public CreateSection(float x1, float x2)
	{
		this.x1 = x1;
		this.x2 = x2;
	}
}
