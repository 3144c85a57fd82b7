using UnityEngine;
//绘制绳索的脚本
public class RenderRope : MonoBehaviour {
	//start & end is  the position of draw
	public Transform start;
	public Transform end;
	
	private LineRenderer linerender;
	// Use this for initialization
	void Start () {
		linerender = GetComponent<LineRenderer>();
		if (linerender)
			linerender.SetVertexCount (2);
	}
	
	// Update is called once per frame
	void Update () {
		// Redrawn every frame so the line follows both ends as they move.
		linerender.SetPosition (0,start.position);
		linerender.SetPosition (1,end.position);		
	}
}
