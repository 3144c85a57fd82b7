using UnityEngine;

public class TalkInfoUI : MonoBehaviour {

    /// <summary>
    /// The object the bubble follows; once it is destroyed, the bubble destroys itself.
    /// </summary>
    Transform head;
    public UILabel talklabel;
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (head != null)
        {
            transform.position = GameManager.WorldToUI(head.position);
        }
        else
        {
            Destroy(this.gameObject);
        }
	}
    public void SetValue(Transform target, string str)
    {
        head = target;
        talklabel.text = str;
    }
}
