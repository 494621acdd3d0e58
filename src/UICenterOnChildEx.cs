using UnityEngine;

/// <summary>
/// An even better centering script. Add it to the container that has the UIGrid + UIDragScrollView + UIDraggablePanel.
/// If you intend to use this script with a UIGrid, then make sure its Sorting is turned off - the elements are expected
/// to be arranged in a specific order. Sort so that the middle element is centered, followed by columns to the right and left.
/// </summary>
/// 移动区的div ceter(中心店Panel) 将试图内所有孩子做为中心 求得与center面板最近的当作 选中
/// Panel 注解卸载 Grid 移动和回滚板子
public class UICenterOnChildEx : MonoBehaviour
{				
	public float springStrength = 8f;	

	/// <summary>
	/// Callback to be triggered when the centering operation completes.
	/// </summary>
	public SpringPanel.OnFinished onFinished;

	UIDraggablePanel mDrag;
	GameObject mCenteredObject;
	GameObject mCenteredObjectTarget;
	public bool m_bNeedCenterOnChildEnableCenter = true;

	/// <summary>
	/// Game object that's currently at the center of the scroll view.
	/// </summary>
	public GameObject centeredObject { get { return mCenteredObject; } set { mCenteredObject = null; } }
	public GameObject centeredObjectTarget { get { return mCenteredObjectTarget; } set { mCenteredObjectTarget = null; } }

	/// <summary>
	/// Cache the callback and draggable scroll view.
	/// </summary>

	void OnEnable() 
	{ 
		if(m_bNeedCenterOnChildEnableCenter)
			Recenter();
	}

	/// <summary>
	/// When the drag operation finishes, activate the centering callback.
	/// </summary>

	void OnDragFinished() { if (enabled) Recenter(); }

	/// <summary>
	/// Recenter the draggable list on the center-most child.
	/// </summary>
	
	public void Recenter()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			
			if (mDrag == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
				enabled = false;
				return;
			}
			else
			{
				mDrag.onDragFinished = OnDragFinished;

				if (mDrag.horizontalScrollBar != null)
					mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;

				if (mDrag.verticalScrollBar != null)
					mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
			}
		}
		
		if (mDrag.panel == null) 
			return;
		
		// Calculate the panel's center in world coordinates
		Vector4 clip = mDrag.panel.clipRange;
		Transform panelTrans = mDrag.panel.cachedTransform;
		// The pick point is the panel position plus the clip centre, moved by a set number of
		// cells or pixels along the scroll direction.
		Vector3 pickingPoint = panelTrans.localPosition;
		
		//在widthCorrect的宽度下　一页显示无重复图片的计算方法为:设定的重复x-1=页数
		float fCellWidth	 = 0.0f;
		float fCellHight	 = 0.0f;
		UIScorllViewEx scroll = mDrag.gameObject.GetComponent<UIScorllViewEx>();
		if(scroll != null && scroll.m_bNeedOnCenterChild)
		{
			//求得图片起始x			
			if(scroll.m_nCenterOffestChildNum != 0)
			{
				if(scroll.m_eGridDirection == UIScorllViewEx.eGridDirection.Horizontal)
				{
					// A cell count takes priority over a pixel offset; for example 2 cells of
					// width 100 move the pick point 200 to the right.
					fCellWidth = scroll.m_nCenterOffestChildNum * scroll.m_fCellWidth;
				}
				else
				{
					fCellHight = scroll.m_nCenterOffestChildNum * scroll.m_fCellHight;
				}
			}
			else if(scroll.m_fCenterOffestChildPixel != 0.0f)
			{
				if(scroll.m_eGridDirection == UIScorllViewEx.eGridDirection.Horizontal)
				{
					fCellWidth = scroll.m_fCenterOffestChildPixel;
				}
				else
				{
					fCellHight = scroll.m_fCenterOffestChildPixel;
				}
			}
		}
		
		pickingPoint.x += clip.x + fCellWidth;
		pickingPoint.y += clip.y + fCellHight;
			
		pickingPoint = panelTrans.parent.TransformPoint(pickingPoint);
			
		// Calculate the dragged object's position next frame
		Vector3 drop = pickingPoint - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
		// Momentum is cleared so the spring takes over from the drag.
		mDrag.currentMomentum = Vector3.zero;

		// Sort all children by distance to this pivot point
		float min = float.MaxValue;
		Transform closest = null;
		Transform trans = transform;
			
		// Only the active direct children of this object are measured, and only by their world
		// position: a child cleared away this frame is inactive until it is destroyed at the end of it.
		for (int i = 0, imax = trans.childCount; i < imax; ++i)
		{
			Transform t = trans.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			float sqrDist = Vector3.SqrMagnitude(t.position - drop);
				
			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
			}
		}

		if (closest != null)
		{
			mCenteredObject = closest.gameObject;
			mCenteredObjectTarget = mCenteredObject;
			// The offset is measured in the panel's local space, so moving the panel by its
			// negative lines the child up with the pick point.
			Vector3 localOffset = panelTrans.InverseTransformPoint(closest.position);
			Vector3 localCenter = panelTrans.InverseTransformPoint(pickingPoint);
			Vector3 offset = localOffset - localCenter;
			
			// If we're not supposed to snap on a specific axis, on-snap results in 0
			if (mDrag.scale.x == 0f) offset.x = 0f;
			if (mDrag.scale.y == 0f) offset.y = 0f;
			if (mDrag.scale.z == 0f) offset.z = 0f;

			// Spring panel will activate an OnFinished delegate if it's set
			SpringPanel.Begin(mDrag.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
		}
		else
		{
			mCenteredObject = null;
		}
	}

	public void Recenter(GameObject objTarget)
	{
		mCenteredObjectTarget = objTarget;

		// Does nothing for null or when this child is already centred, but the target is stored
		// first either way.
		if (objTarget == null || objTarget == mCenteredObject) return;

		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
			
			if (mDrag == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
				enabled = false;
				return;
			}
			else
			{
				mDrag.onDragFinished = OnDragFinished;
				
				if (mDrag.horizontalScrollBar != null)
					mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;
				
				if (mDrag.verticalScrollBar != null)
					mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
			}
		}
		
		if (mDrag.panel == null) 
			return;
		
		// Calculate the panel's center in world coordinates
		Vector4 clip = mDrag.panel.clipRange;
		Transform panelTrans = mDrag.panel.cachedTransform;
		Vector3 pickingPoint = panelTrans.localPosition;
		
		//在widthCorrect的宽度下　一页显示无重复图片的计算方法为:设定的重复x-1=页数
		float fCellWidth	 = 0.0f;
		float fCellHight	 = 0.0f;
		UIScorllViewEx scroll = mDrag.gameObject.GetComponent<UIScorllViewEx>();
		if(scroll != null && scroll.m_bNeedOnCenterChild)
		{
			//求得图片起始x			
			if(scroll.m_nCenterOffestChildNum != 0)
			{
				if(scroll.m_eGridDirection == UIScorllViewEx.eGridDirection.Horizontal)
				{
					fCellWidth = scroll.m_nCenterOffestChildNum * scroll.m_fCellWidth;
				}
				else
				{
					fCellHight = scroll.m_nCenterOffestChildNum * scroll.m_fCellHight;
				}
			}
			else if(scroll.m_fCenterOffestChildPixel != 0.0f)
			{
				if(scroll.m_eGridDirection == UIScorllViewEx.eGridDirection.Horizontal)
				{
					fCellWidth = scroll.m_fCenterOffestChildPixel;
				}
				else
				{
					fCellHight = scroll.m_fCenterOffestChildPixel;
				}
			}
		}
		
		pickingPoint.x += clip.x + fCellWidth;
		pickingPoint.y += clip.y + fCellHight;
		
		pickingPoint = panelTrans.parent.TransformPoint(pickingPoint);
		
		// Same pick point as in Recenter(), but momentum is not allowed for, because the target is
		// given directly.
		mDrag.currentMomentum = Vector3.zero;
		
		Transform closest = objTarget.transform;
		
		if (closest != null)
		{
			mCenteredObject = closest.gameObject;
			Vector3 localOffset = panelTrans.InverseTransformPoint(closest.position);
			Vector3 localCenter = panelTrans.InverseTransformPoint(pickingPoint);
			Vector3 offset = localOffset - localCenter;
			
			// If we're not supposed to snap on a specific axis, on-snap results in 0
			if (mDrag.scale.x == 0f) offset.x = 0f;
			if (mDrag.scale.y == 0f) offset.y = 0f;
			if (mDrag.scale.z == 0f) offset.z = 0f;
			
			// Spring panel will activate an OnFinished delegate if it's set
			SpringPanel.Begin(mDrag.gameObject, panelTrans.localPosition - offset, springStrength).onFinished = onFinished;
		}
		else
		{
			mCenteredObject = null;
		}
	}
}
