using UnityEngine;

/// <summary>
/// Tween the number shown by a label.
/// </summary>

[AddComponentMenu("NGUI/Tween/LabelNumber")]
public class TweenLabelNumber : UITweener
{
	UILabel mUILabel;
	public float from = 0;
	public float to = 0;

	/// <summary>
	/// Start reads the label text again as the starting value, so the text must parse as a number.
	/// </summary>
	void Start()
	{
		from = float.Parse( cachedUILabel.text );
	}
	
#region |---------- 更新UI ----------
	public UILabel cachedUILabel { get { if (mUILabel == null) mUILabel = GetComponent<UILabel>(); return mUILabel; } }
	
	/// <summary>
	/// Tween's update function -- all tweens must implement this.
	/// </summary>
	/// <param name="factor">值%(0.0-1.0)</param>
	protected override void OnUpdate (float factor, bool isFinished) 
	{ 
		if( cachedUILabel != null )
		{		
			// The value is cut to an int, so 9.9 shows as 9.
			cachedUILabel.text = ((int)(from * (1f - factor) + to * factor) ).ToString();
		}
	}
#endregion

	//////////////////////////////////////////////////////////////////////////	
#region |---------- 对外的函数、事件 ----------

	/// <summary>
	/// Start the tweening operation.
	/// </summary>
	static public TweenLabelNumber Begin(GameObject go, float duration, float fVal)
	{
		TweenLabelNumber comp = UITweener.Begin<TweenLabelNumber>(go, duration);
		// The tween starts from the number now shown; text that is not a number throws.
		comp.from = float.Parse( comp.cachedUILabel.text );
		comp.to = fVal;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}	
#endregion
}
