using UnityEngine;

/// <summary>
/// Scrolls the renderer's own material offset each frame, but only while some camera can see the
/// object.
/// </summary>
public class UvTexture : MonoBehaviour {	
    private Material myMat;
    private bool visible;
    public float scrollSpeed_X = .5f;
    public float scrollSpeed_Y = .5f;

    // Use this for initialization
    void Start () {
        if (GetComponent<Renderer>()) {
            myMat = GetComponent<Renderer>().material;
        }

    }
	
	// Update is called once per frame
	void Update () {
        if(visible) {
            // Both speeds are offsets per second, scaled by frame time.
            ScrollUv((-scrollSpeed_X) * UnityEngine.Time.deltaTime, scrollSpeed_Y * UnityEngine.Time.deltaTime);
        }
	}
    void OnDestroy() {
        // The material is this renderer's own copy, made by the first read of material.
        if (myMat) {
            Destroy(myMat);
        }
    }
    void OnBecameVisible() {
        visible = true;
    }
    void OnBecameInvisible() {
        visible = false;
    }
    public void ScrollUv(float valueX,float valueY) {
        if (visible) {
            float x = myMat.mainTextureOffset.x + (valueX);
            float y = myMat.mainTextureOffset.y + (valueY);
            myMat.mainTextureOffset = new UnityEngine.Vector2(x, y);
        }
    }
}
