using UnityEngine;

/// <summary>
/// Sets the sprite's alpha once at Start; later changes to fAlpha have no effect.
/// </summary>
public class UISpriteAlpha : MonoBehaviour {
	public float fAlpha =1.0f;
	// Use this for initialization
	void Start () {
		UISprite uiSprite = gameObject.GetComponent<UISprite>();
		if(uiSprite != null)
		{
			uiSprite.alpha = fAlpha;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
