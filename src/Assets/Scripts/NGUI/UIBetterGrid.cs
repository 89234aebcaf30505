/*
 * Lays out the children of a scroll view's grid in fixed itemSize steps. It then switches off the
 * rows outside the clipped panel plus one item of margin on each side. Sorting collects children,
 * orders them by position or name, and places them by index. Start hooks the panel's clip
 * movement, so culling reruns on every scroll.
 */
using UnityEngine;

//定制一个新的Grid 性能更好
[AddComponentMenu("NGUI/Interaction/Better Grid")]
public class UIBetterGrid : MonoBehaviour {
	Transform mTrans;
	UIPanel mPanel;
	UIScrollView mScroll;
	bool mHorizontal = false;

	BetterList<Transform> mChildren = new BetterList<Transform>();


	public int itemSize = 100;
	public bool cullContent = true;

	protected virtual void Start() {
		SortBasedOnScrollMovement();
		WrapContent();

		if (mScroll != null) {
			UIPanel panel = mScroll.GetComponent<UIPanel>();
			panel.onClipMove = OnMove;
			mScroll.restrictWithinPanel = true;

			// Turns the spring off; restrictWithinPanel still keeps content in bounds.
			if (mScroll.dragEffect == UIScrollView.DragEffect.MomentumAndSpring)
				mScroll.dragEffect = UIScrollView.DragEffect.Momentum;
		}
	}

	protected virtual void OnMove (UIPanel panel) { WrapContent(); }

	[ContextMenu("Sort Based on Scroll Movement")]
	public void SortBasedOnScrollMovement() {
		if (!CacheScrollView()) return;

		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; ++i)
			mChildren.Add(mTrans.GetChild(i));

		if (mHorizontal) mChildren.Sort(UIGrid.SortHorizontal);
		else mChildren.Sort(UIGrid.SortVertical);
		ResetChildPositions();
	}

	/// <summary>
	/// Sort the list alphabetically and reset the scroll view.
	/// </summary>
	[ContextMenu("Sort Alphabetically")]
	public void SortAlphabetically() {
		if (!CacheScrollView()) return;

		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; ++i)
			mChildren.Add(mTrans.GetChild(i));
		mChildren.Sort(UIGrid.SortByName);
		ResetChildPositions();
	}

	protected bool CacheScrollView() {
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		mScroll = mPanel.GetComponent<UIScrollView>();
		if (mScroll == null) return false;

		if (mScroll.movement == UIScrollView.Movement.Horizontal) {
			mHorizontal = true;
		}
		else if (mScroll.movement == UIScrollView.Movement.Vertical) {
			mHorizontal = false;
		}
		else return false;
		return true;
	}

	/// <summary>
	/// 重置到最初的位置 依索引生成
	/// </summary>
	void ResetChildPositions () {
		for (int i = 0; i < mChildren.size; ++i) {
			Transform t = mChildren[i];
			// Rows go in by index. With itemSize 100, index 3 sits at x 300 horizontally or y -300
			// vertically.
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
		}
	}

	public void WrapContent() {
		Vector3[] corners = mPanel.worldCorners;

		for (int i = 0; i < 4; ++i) {
			Vector3 v = corners[i];
			// Panel corners are converted into grid-local space so they compare with the child
			// positions.
			v = mTrans.InverseTransformPoint(v);
			corners[i] = v;
		}

		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

		if (mHorizontal) {
			// The visible range widens by one itemSize each side, so rows appear just before they
			// scroll in.
			float min = corners[0].x - itemSize;
			float max = corners[2].x + itemSize;

			for (int i = 0; i < mChildren.size; ++i) {
				Transform t = mChildren[i];
				float distance = t.localPosition.x - center.x;

				if (cullContent) {
					distance += mPanel.clipOffset.x - mTrans.localPosition.x;
					// Rows still pressed keep their state, so a drag on a row is not cut off.
					if (!UICamera.IsPressed(t.gameObject)) NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
				}
			}
		}
		else {
			float min = corners[0].y - itemSize;
			float max = corners[2].y + itemSize;

			for (int i = 0; i < mChildren.size; ++i) {
				Transform t = mChildren[i];
				float distance = t.localPosition.y - center.y;

				if (cullContent) {
					distance += mPanel.clipOffset.y - mTrans.localPosition.y;
					if (!UICamera.IsPressed(t.gameObject)) NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
				}
			}
		}
	}

	/// <summary>
	/// 预留
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="index">Index.</param>
	protected virtual void UpdateItem(Transform item, int index) {

	}
}
