/// <summary>
/// Plain struct of an id and four int scene fields, oneScene to fourScene.
/// </summary>
public struct AISceneOdd
{
	public int id;
	public int oneScene;
	public int twoScene;
	public int threeScene;
	public int fourScene;
}
