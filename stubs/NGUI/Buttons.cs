// Replaces the NGUI UI plug-in's input controls: UIButtonMessage, UIEventListener, UIImageButton,
// UIButtonScale, UICheckbox, UISlider and UIInput. A tap arrives as the OnClick message the engine sends
// to the tapped object; each control turns it into what NGUI 2 does with it.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick && UIImageButton.Accepts(gameObject)) Send();
	}

	/// <summary>Sends functionName with this button as argument to the target (this object when none).</summary>
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;

		if (includeChildren)
		{
			foreach (Transform t in target.GetComponentsInChildren<Transform>())
			{
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null && UIImageButton.Accepts(gameObject)) onClick(gameObject);
	}

	/// <summary>The object's listener, added when it has none.</summary>
	static public UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	[SerializeField] bool mEnabled = true;

	/// <summary>
	/// A disabled button takes no taps (NGUI turns its collider off, so the tap finds nothing) and
	/// shows disabledSprite.
	/// </summary>
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			if (mEnabled != value)
			{
				mEnabled = value;
				UpdateImage();
			}
		}
	}

	/// <summary>Shows the sprite for the current state on the target (the first sprite below when none is set).</summary>
	public void UpdateImage()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		if (target != null) target.spriteName = mEnabled ? normalSprite : disabledSprite;
	}

	/// <summary>False when the object is an image button that is disabled.</summary>
	static public bool Accepts(GameObject go)
	{
		UIImageButton button = go.GetComponent<UIImageButton>();
		return button == null || button.isEnabled;
	}
}

public class UIButtonScale : MonoBehaviour
{
	// Scales the button while it is hovered or pressed; taps here come without hover or press.
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
}

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool startsChecked = true;

	bool mChecked = true;
	bool mStarted = false;

	/// <summary>Checked state; a change is sent to eventReceiver as functionName(bool).</summary>
	public bool isChecked { get { return mChecked; } set { Set(value); } }

	void Awake()
	{
		if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f;
	}

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		}
		else if (mChecked != state)
		{
			mChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

public class UISlider : IgnoreTimeScale
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	[SerializeField] float rawValue = 1f;

	/// <summary>Value 0..1; a change is sent to eventReceiver as functionName(float).</summary>
	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (val < 0.001f) val = 0f;
			if (val == rawValue) return;
			rawValue = val;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, rawValue, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

public class UIInput : MonoBehaviour
{
	/// <summary>The label that shows the input (the first label below when none is set).</summary>
	public UILabel label;

	string mText = "";
	string mDefaultText = "";
	bool mSelected = false;
	bool mDoInit = true;

	/// <summary>Takes the label's starting text as the default text, as NGUI does.</summary>
	void Init()
	{
		if (!mDoInit) return;
		mDoInit = false;
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null) mDefaultText = label.text;
	}

	/// <summary>What was typed; while empty the label shows the default text.</summary>
	public string text
	{
		get { Init(); return mText; }
		set { Init(); mText = (value != null) ? value : ""; UpdateLabel(); }
	}

	public string defaultText
	{
		get { Init(); return mDefaultText; }
		set { Init(); mDefaultText = (value != null) ? value : ""; UpdateLabel(); }
	}

	/// <summary>Whether the input has the keyboard focus.</summary>
	public bool selected
	{
		get { return mSelected; }
		set { Init(); mSelected = value; UpdateLabel(); }
	}

	/// <summary>The tap that selects the input gives it the keyboard focus; a tap elsewhere takes it.</summary>
	void OnSelect(bool isSelected)
	{
		selected = isSelected;
	}

	void UpdateLabel()
	{
		if (label != null) label.text = (string.IsNullOrEmpty(mText) && !mSelected) ? mDefaultText : mText;
	}
}
