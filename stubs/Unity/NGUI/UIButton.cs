// Stand-in for NGUI's UIButton: on the NGUI "OnClick" message it runs its onClick delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The scene gives every button its click entry; src writes onClick[0].target/methodName, so a
	// button starts with one blank entry standing for it (a blank entry does nothing).
	public List<EventDelegate> onClick = new List<EventDelegate> { new EventDelegate() };

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}
