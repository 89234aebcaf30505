/*
 * Moves a store list one step per arrow click through a progress bar. Each step is 1/(items − 4),
 * and Update eases the bar toward the new target. When the item count fits in the 4 visible slots,
 * scrolling is disabled and both arrows are hidden. Start hooks DragOnFinished to the scroll view,
 * so arrow visibility is rechecked after every drag and every finished step.
 */
using UnityEngine;
using System;

public class StoreArrowCtrl : MonoBehaviour
{

	public UIScrollView UIScroll;
	public UIProgressBar m_UIProgressBar;

	public GameObject[] Arrows = new GameObject[2];

	public bool m_IsMove;
	private float m_TargetValue;
	private int m_CurrentNum = 4;
	private int m_OffsetIndex = 0;
	public Action left;
	public Action right;

	void Start()
	{
		m_IsMove = false;
		m_OffsetIndex = 0;
		// Both arrows and the scroll view must be assigned, or the drag hook is never installed.
		if (!(Arrows[0] && Arrows[1]))
		{
			Debug.Log("Arrow is null");
			return;
		}
		if (!UIScroll)
		{
			Debug.Log("UIScroll is null");
			return;
		}
		UIScroll.onDragFinished = this.DragOnFinished;
		m_UIProgressBar.value = 0;

		DragOnFinished();
	}

	public void SetAll(bool pValue)
	{
		Arrows[0].SetActive(pValue);
		Arrows[1].SetActive(pValue);
	}

	public void SetSingle(bool pValue, int pDirect)
	{
		Arrows[pDirect].SetActive(pValue);
	}

	public void DragOnFinished()
	{
		if (ArrowManager.StoreItemNum <= m_CurrentNum)
		{
			UIScroll.enabled = false;
			SetAll(false);
		}
		else
		{
			SetAll(true);
		}
	}

	public void ArrowOnClick(string pDirect)
	{
		AudioManager.Instance.PlayAudio(AudioManager.Audio_NAME.Audio_Select);
		// The step size is 1/(items − visible). For example, 8 items with 4 visible gives 0.25.
		float OnePerValue = 1.0f / (ArrowManager.StoreItemNum - m_CurrentNum);
		Debug.Log(ArrowManager.StoreItemNum + "-->" + m_CurrentNum);

		if (pDirect.Equals("Right"))
		{
			m_OffsetIndex = 0;
			// Finds the first step strictly above the current value. With value 0.25 and step
			// 0.25, the loop stops at index 2, so the target is 0.5.
			while (m_UIProgressBar.value >= OnePerValue * m_OffsetIndex)
			{
				++m_OffsetIndex;
			}

			m_TargetValue = OnePerValue * m_OffsetIndex;
			Debug.Log("ArrowOnClick = " + m_TargetValue + "-->" + m_OffsetIndex);
			// The callback fires only while the target is still within the bar. Past the end, the
			// clamp below holds the target at 1.
			if (right != null && m_TargetValue <= 1.0f)
			{
				right();
			}
		}
		else
		{
			// Walks down from the last step to the first one strictly below the current value.
			// Both sides are truncated to 1/10000 so float noise at a boundary is ignored. With
			// value 0.5 and step 0.25, it stops at index 1, giving a target of 0.25. At value 0 it
			// ends at −1, so left is skipped and the clamp keeps the target at 0.
			m_OffsetIndex = ArrowManager.StoreItemNum - m_CurrentNum;
			while (true)
			{
				int nowValue = (int)(m_UIProgressBar.value * 10000.0f);
				int targetValue = (int)(OnePerValue * m_OffsetIndex * 10000.0f);
				if (nowValue > targetValue) break;
				--m_OffsetIndex;
			}

			m_TargetValue = OnePerValue * m_OffsetIndex;
			Debug.Log("ArrowOnClick = " + m_TargetValue + "-->" + m_OffsetIndex);

			if (left != null && m_TargetValue >= 0)
			{
				left();
			}
		}
		m_TargetValue = Mathf.Clamp01(m_TargetValue);
		m_IsMove = true;
	}

	void Update()
	{
		if (m_IsMove)
		{
			// Moves a tenth of a second's worth (deltaTime*10) toward the target each frame. Once
			// within 0.0001 it snaps exactly and rechecks which arrows to show.
			m_UIProgressBar.value = Mathf.Lerp(m_UIProgressBar.value, m_TargetValue, Time.deltaTime * 10);
			if (Mathf.Abs(m_UIProgressBar.value - m_TargetValue) <= 0.0001f)
			{
				m_UIProgressBar.value = m_TargetValue;
				m_IsMove = false;
				DragOnFinished();
			}
		}
	}

	void OnClickBtn(GameObject obj)
	{
		// The button name picks the direction. Any name other than "Right" moves left.
		ArrowOnClick(obj.name);
	}

	public void LeftArrow()
	{
		ArrowOnClick(Arrows[0].name);
	}

	public void RightArrow()
	{
		ArrowOnClick(Arrows[1].name);
	}
}
