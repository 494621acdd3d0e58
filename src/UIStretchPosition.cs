/*
 * Keeps children's vertical placement proportional to screen height: on a camera screen-size
 * change, every nonzero child y is scaled by new height over old height.
 */
using UnityEngine;

/// <summary>
/// 此脚本用于UI的拉伸查理， 是应对所有屏幕进行自动自应（位置）
/// </summary>
public class UIStretchPosition : MonoBehaviour {

	public Camera uiCamera;
	/// <summary>
	/// Starting at 1280x720 treats child y values as laid out for that height; y=360 becomes 540 at
	/// height 1080.
	/// </summary>
	private float m_LastUpdateScreenWidth = 1280;
	private float m_LastUpdateScreenHight = 720;
	public Vector2 relativeSize = new Vector2(1.0f/1280.0f, 1.0f/720.0f);

	// Use this for initialization
	void Start () {
		if (uiCamera == null) {
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
	}

	// Update is called once per frame
	void Update () {
		if (uiCamera != null) {
			float screenWidth = uiCamera.GetScreenWidth();
			float screenHeight = uiCamera.GetScreenHeight();
			if( screenWidth == m_LastUpdateScreenWidth && screenHeight == m_LastUpdateScreenHight ) {
				return;
			}

 			foreach(Transform child in this.gameObject.transform) {
				float y = child.localPosition.y;
				if( y != 0 ) {
					y = y / m_LastUpdateScreenHight * screenHeight;
					child.localPosition = new Vector3(child.localPosition.x, y, child.localPosition.z);
				}
			}

			m_LastUpdateScreenWidth = screenWidth;
			m_LastUpdateScreenHight = screenHeight;
		}
	}
}
