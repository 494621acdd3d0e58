/*
 * Fades every object in hideObj when an animation event passes a parameter string of the form
 * duration&alpha.
 */
using UnityEngine;

/// <summary>
/// 动画事件控制一组物体的透明度 参数格式: 时间&透明度
/// </summary>
public class AnimationAlpha2D : MonoBehaviour
{
	public GameObject[] hideObj;

	void	Start ()
	{

	}

	void	Update ()
	{

	}

	public void AlphaChange(string strPar)
	{
		string[] arryPar = strPar.Split(new string[]{ "&" }, System.StringSplitOptions.None);
		foreach( GameObject obj in hideObj )
		{
			TweenAlpha.Begin(obj, float.Parse(arryPar[0]), float.Parse(arryPar[1]));
		}
	}
}
