/*
 * An NGUI tween that fades a hierarchy by lerping alpha from the value read when it begins to a
 * target. Awake collects every UIPanel below, inactive ones included, and falls back to a single
 * UIWidget only when none is found. The alpha property reads and writes whichever of the two was
 * found.
 */
using UnityEngine;

/// <summary>
/// 给UIPanel做的透明度tween
/// </summary>
[AddComponentMenu("NGUI/Tween/AlphaUiPanel")]
public class TweenAlphaUiPanel : UITweener
{
	UIWidget mWidget;
	//孩子区 拍平 孩子区下所有panel
	UIPanel[] mArryChildPanel;
	public float from = 1f;
	public float to = 1f;
	public float alpha
	{
		get
		{
			if (mWidget != null)return mWidget.alpha;
			if(mArryChildPanel != null && mArryChildPanel.Length > 0)
			{
				return mArryChildPanel[0].alpha;
			}
			return 0f;
		}
		set
		{
			if (mWidget != null)
			{
				mWidget.alpha = value;
			}
			else if(mArryChildPanel != null)
			{
				for(int i = 0 ; i < mArryChildPanel.Length ; i ++)
				{
					// Panels whose own object is inactive keep their alpha.
					if(mArryChildPanel[i] != null &&
					   mArryChildPanel[i].gameObject != null && mArryChildPanel[i].gameObject.activeSelf)
					{
						mArryChildPanel[i].alpha = value;
					}
				}
			}        
		}
	}		
	private void Awake ()
	{
		mArryChildPanel = GetComponentsInChildren<UIPanel>(true);	
		if(mArryChildPanel == null || mArryChildPanel.Length == 0)
			mWidget = GetComponentInChildren<UIWidget>();	
	}
	protected override void OnUpdate (float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	/// <summary>
	/// Tween the value.
	/// </summary>
	static public TweenAlphaUiPanel Begin(GameObject go, float duration, float alpha)
	{
		if(go == null) return null;
		if(alpha == 0f)
		{
			// A target of exactly 0 becomes 0.01, so this tween never ends fully transparent.
			alpha = 0.01f;
		}
		TweenAlphaUiPanel comp = UITweener.Begin<TweenAlphaUiPanel>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
