/*
 * Scrolls the achievement list panel. AchIdToPos animates it so a given row comes into view, while
 * Update and the drag-finish callback keep it inside bounds derived from the achievement count.
 * Each change moves the transform and the UIPanel clipOffset together, opposite in sign, so the
 * clipped view stays aligned with the content, and SpringPanel is disabled while this happens.
 */
using System.Collections;
using UnityEngine;

public class AchMove : MonoBehaviour
{

	#region 参数
	private const int m_MoveSpeed = 4000;
	private int m_TargetAchId;
	private float m_TargetPosY;
	private float m_CenPosY;
	private Vector3 m_TargetPos;
	private Vector2 m_TargetOffest;
	private float m_MaxPosY;
	private Vector3 m_MaxPos;
	private Vector2 m_MaxOffest;
	private float m_MinPosY;
	private Vector3 m_MinPos;
	private Vector2 m_MinOffest;

	public UIPanel m_UIPanel;
    public UIScrollView UIScroll;
    public AchItem[] AchItemComp;
	#endregion

	#region 方法
	void Start()
	{
		// The centre must be read before SetMaxAndMinPos, whose offsets subtract it.
		m_CenPosY = m_UIPanel.baseClipRegion.y;
		// With N achievements the upper bound is (N-2)*130 and the lower bound is 130; e.g. N = 20
		// gives 2340 and 130.
		SetMaxAndMinPos(AchManager.AchDict.Count - 1, 1);
		transform.localPosition = new Vector3(0, m_CenPosY, 0);

		UIScroll.onDragFinished = OnFinish;
	}

	public void AchIdToPos(int pAchId)
	{
		// Rows are 130 units apart; e.g. id 5 targets 630, capped at the upper bound.
		m_TargetPosY = Mathf.Min(pAchId * 130 - 20, m_MaxPosY);
		m_TargetPos = new Vector3(transform.localPosition.x, m_TargetPosY, transform.localPosition.z);
		m_TargetOffest = new Vector2(0, -m_TargetPosY - m_CenPosY);
		StartCoroutine(PanelMove());
	}

	public void SetMaxAndMinPos(int pMaxAchId, int pMinAchId)
	{
		m_MaxPosY = (pMaxAchId - 1) * 130;
		m_MaxPos = new Vector3(transform.localPosition.x, m_MaxPosY, transform.localPosition.z);
		m_MaxOffest = new Vector2(0, -m_MaxPosY- m_CenPosY);

		m_MinPosY = pMinAchId * 130;
		m_MinPos = new Vector3(transform.localPosition.x, m_MinPosY, transform.localPosition.z);
		m_MinOffest = new Vector2(0, -m_MinPosY- m_CenPosY);
	}

	IEnumerator PanelMove()
	{
		// Vector3.MoveTowards lands exactly on the target, so the equality test ends the loop.
		while (transform.localPosition.y != m_TargetPosY)
		{
			Vector3 _pos = Vector3.MoveTowards(transform.localPosition, m_TargetPos, Time.deltaTime * m_MoveSpeed);
			if (_pos.y >= m_MaxPosY)
			{
				_pos = new Vector3(_pos.x, m_MaxPosY, _pos.z);
			}
			transform.localPosition = _pos;
			m_UIPanel.clipOffset = Vector2.MoveTowards(m_UIPanel.clipOffset, m_TargetOffest, Time.deltaTime * m_MoveSpeed);

			// Disabling SpringPanel on each step stops it from pulling the panel back
			// mid-animation.
			SpringPanel _springPanel = GetComponent<SpringPanel>();
			if (_springPanel)
			{
				_springPanel.enabled = false;
			}
			yield return new WaitForSeconds(0.01f);
		}
	}

    /// <summary>
    /// Above the upper bound the panel eases back on each call; below the lower bound it snaps to
    /// 110 with a zero clip offset, the same start position that ResetAch uses.
    /// </summary>
    private void ResetPanelPos()
    {
        if (transform.localPosition.y > m_MaxPosY)
        {
            SpringPanel _springPanel = GetComponent<SpringPanel>();
            if (_springPanel) _springPanel.enabled = false;
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, m_MaxPos, Time.deltaTime * m_MoveSpeed);
            m_UIPanel.clipOffset = Vector2.MoveTowards(m_UIPanel.clipOffset, m_MaxOffest, Time.deltaTime * m_MoveSpeed);
        }
        if (transform.localPosition.y < m_MinPosY)
        {
            SpringPanel _springPanel = GetComponent<SpringPanel>();
            if (_springPanel) _springPanel.enabled = false;
            transform.localPosition = new Vector3(transform.localPosition.x, 110, transform.localPosition.z);
            m_UIPanel.clipOffset = new Vector2(0, 0);
        }
    }

    public void ResetAch()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, 110, transform.localPosition.z);
        m_UIPanel.clipOffset = new Vector2(0, 0);
        for (int i = 0; i < AchItemComp.Length; i++)
        {
            AchItemComp[i].gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (Time.frameCount % 2 == 0)
        {
            ResetPanelPos();
        }
    }

    void OnFinish()
    {
        ResetPanelPos();
    }
	#endregion
}
