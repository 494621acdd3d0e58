/*
 * An NGUI tween that moves and resizes a UIPanel's clip range by linearly blending two Vector4
 * values on each update.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/PanelClipping")]
public class TweenPanelClipping : UITweener
{	
	UIPanel mUiPanel;
	public Vector4 from = Vector4.zero;
	public Vector4 to = Vector4.zero;
	
#region |---------- 更新UI ----------
	public UIPanel cachedUiPanel { get { if (mUiPanel == null) mUiPanel = (GetComponent<UIPanel>()); return mUiPanel; } }
	public Vector4 clipping	{ 	get { return cachedUiPanel.clipRange; }	set { cachedUiPanel.clipRange = value; }	}
	
	protected override void OnUpdate (float factor, bool isFinished) 
	{ 
	    // Each component blends independently: at factor 0.5, from (0,0,100,100) to (0,0,200,300)
	    // gives (0,0,150,200).
	    cachedUiPanel.clipRange = (from  * (1f - factor)) + (to  * factor);
	}
#endregion
	
	//////////////////////////////////////////////////////////////////////////	
#region |---------- 对外的函数、事件 ----------
	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	static public TweenPanelClipping Begin(GameObject go, float duration, Vector4 Val)
	{
		TweenPanelClipping comp = UITweener.Begin<TweenPanelClipping>(go, duration);

		comp.from = comp.clipping;
		comp.to  = Val;
	
		// A duration of zero or less applies the target at once and disables the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}	
#endregion
}
