// Stand-in for NGUI's widgets and UI components: they hold the values the scripts set (nothing is drawn).
using UnityEngine;

public class UIRect : MonoBehaviour
{
	float mAlpha = 1f;
	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIWidget : UIRect
{
	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;
	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth;
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
}

public class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	string mText = "";
	public string text { get { return mText; } set { mText = value; } }
	public UIFont bitmapFont { get; set; }
	public Color effectColor { get; set; }
	public Effect effectStyle { get; set; }
	public int fontSize { get; set; }
	public int spacingX { get; set; }
	public int spacingY { get; set; }
}

public class UIFont : MonoBehaviour { }

public class UIPanel : UIRect
{
	public Vector2 clipOffset { get; set; }
	public int sortingOrder { get; set; }
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public Movement movement = Movement.Horizontal;
}

// Holds where the dragged panel springs to; the panel is not moved (nothing is drawn).
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
}

public class UIInput : MonoBehaviour
{
	string mValue = "";
	public string value { get { return mValue; } set { mValue = value; } }
	public bool isSelected { get; set; }
}

public class UIToggle : MonoBehaviour
{
	public bool value;
	public void Set(bool state) { value = state; }
}

public class UIGrid : MonoBehaviour { }

public class UIRoot : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
	// The camera NGUI is processing an event for; no events are processed here, so none.
	public static Camera currentCamera;
}
