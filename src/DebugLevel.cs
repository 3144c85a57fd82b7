/*
 * Sets GameManager's level and mode in Awake; Start then looks up that level's scene.
 */
using UnityEngine;
using LitJson;

public class DebugLevel : MonoBehaviour {
    public int level;
    public GameMode gamemode;
	void Awake () {
        GameManager.currentLevel = level;
        GameManager.gamemode = gamemode;
	}

    void Start() {
        GameManager.Sceneindex = Global.foodielocation.getlevelInfo(GameManager.currentLevel).scene;
    }
}
