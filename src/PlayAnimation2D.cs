/*
 * Plays the first clip found in an object's Animation and hides the object when the clip ends. It
 * does this with animation events that call a PlayAnimation2D component, which Play adds to that
 * same object if it is missing. An optional second event fires a one-shot callback fTimeCallBack
 * seconds before the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 播放Animation动画;
/// 特效cilp放置Animation最后一帧会释放很多脚本导致内存过高,现改用播放期间对object 初始化 播放完 关闭控件
/// 播放动画
/// 关闭动画
/// </summary>
public class PlayAnimation2D : MonoBehaviour
{
	//回调1
	public OnTimeCallBack m_onTime;
	public AnimationEvent m_aniFinishEvent;
	public AnimationEvent m_aniOnTimeEvent;
	
	// Use this for initialization
	void	Start () 
	{
		
	}
	
	// Update is called once per frame
	void	Update () 
	{
		
	}
	
	public static void Play(GameObject objAnimation, OnTimeCallBack onTimeCallBack, float fTimeCallBack, float fFastForward, bool bReverse)
	{
		if( objAnimation != null )
		{
			foreach( AnimationState animState in objAnimation.animation )
			{
				if( animState.clip != null )
				{
					PlayAnimation2D playAnimation = objAnimation.GetComponent<PlayAnimation2D>();
					if( playAnimation == null )
						playAnimation = objAnimation.AddComponent<PlayAnimation2D>();
					
					if( playAnimation.m_aniFinishEvent == null )
					{
						playAnimation.m_aniFinishEvent = new AnimationEvent( );
						// The finish event sits 0.1 seconds before the end, so a 2-second clip
						// fires it at 1.9; it is added only while m_aniFinishEvent is null.
						playAnimation.m_aniFinishEvent.time = animState.clip.length - 0.1f;
						playAnimation.m_aniFinishEvent.objectReferenceParameter = objAnimation;
						playAnimation.m_aniFinishEvent.functionName = "OnAnimationEventFinished";
						
						animState.clip.AddEvent( playAnimation.m_aniFinishEvent );
					}
					
					if( onTimeCallBack != null )
					{
						if( playAnimation.m_aniOnTimeEvent == null )
						{
							playAnimation.m_aniOnTimeEvent = new AnimationEvent( );
							playAnimation.m_aniOnTimeEvent.objectReferenceParameter = objAnimation;
							playAnimation.m_aniOnTimeEvent.functionName = "OnAnimationEventTime";
						}
						playAnimation.m_aniOnTimeEvent.time = animState.clip.length - fTimeCallBack;
						playAnimation.m_onTime = onTimeCallBack;
						List<AnimationEvent> clipEvents = new List<AnimationEvent>( animState.clip.events );
						// Earlier time events are stripped before the new one is added, so
						// repeated plays keep one; a 3-second clip with fTimeCallBack 1 fires it
						// at 2 seconds.
						clipEvents.RemoveAll( e => e.functionName == "OnAnimationEventTime" );
						clipEvents.Add( playAnimation.m_aniOnTimeEvent );
						animState.clip.events = clipEvents.ToArray();
					}
					
					animState.speed = 1.0f * fFastForward;
					
					GameObject objRotate = GuiMgr.GetSingel().GetPanelObj( objAnimation, "objRotate");
					if( objRotate != null )
					{
						if( bReverse == false )
						{
							objRotate.transform.localEulerAngles = Vector3.zero;
						}
						else
						{
							objRotate.transform.localEulerAngles = new Vector3( 0, 180, 0 );
						}
					}
					
					// Stopping before activating and playing restarts the clip from its beginning
					// on each call.
					objAnimation.animation.Stop();
					objAnimation.SetActive( true );
					objAnimation.animation.Play();					
					break;
				}
			}
		}
	}

	public void	OnAnimationEventFinished( Object objectReferenceParameter )
	{
		GameObject objAnimation = objectReferenceParameter as GameObject;
		if( objAnimation != null )
		{
			StartCoroutine( CloseAnimationObject( objAnimation ) );
		}
	}
	
	IEnumerator CloseAnimationObject( GameObject obj )
	{
		// Deactivation waits one frame rather than happening inside the animation event callback.
		yield return null;
		if( obj != null )
			obj.SetActive( false );		
	}
	
	public void	OnAnimationEventTime( Object objectReferenceParameter )
	{
		if( m_onTime != null )
		{
			m_onTime( objectReferenceParameter );
			// Clearing the callback makes it fire once per Play call that supplied it.
			m_onTime = null;
		}
	}	
}
