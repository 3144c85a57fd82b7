/*
 * Keeps this UI element over a player's head. Start finds the "head" child of the object tagged
 * Player, or Player2P when fllowPlayer2 is set. Each frame maps that child's world position to UI
 * space through GameManager.WorldToUI.
 */
using UnityEngine;

public class FllowPlayerHeadUI : MonoBehaviour
{
    Transform targetTransform;
    string _target = "Player";

    public bool fllowPlayer2;

    // Use this for initialization
    void Start()
    {
        if (fllowPlayer2)
        {
            _target = "Player2P";
        }

        targetTransform = GameObject.FindWithTag(_target).transform.FindChild("head");
    }

    // Update is called once per frame
    void Update()
    {
        if (targetTransform)
        {
            transform.position = GameManager.WorldToUI(targetTransform.position);
            // Local z is forced to 0 so the element stays on the UI plane.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        }
    }
}
