/*
 * Drives the speech bubble: Say stores the text and moves the state from None to HeadIn, Update
 * then shows the group and plays the horn pop tween, the tween's completion plays the message
 * effect, and the effect's finished event returns the state to None and hides the group. Say is
 * ignored while a line is showing. SetLayout must run before the first Say, since it creates the
 * horn tween, and OnLoad should run once, since each call adds another finished handler.
 */
using System;
using System.Diagnostics;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
[Serializable]
public class VoiceAnimParas : AnimParas
{
	public VoicePopState state;
}
public class GirlVoicePop : MonoBehaviour
{
	public UITexture headTexture;
	public GameObject group;
	public UILabel msg;
	/// <summary>
	/// 设置文本距离最左侧音符的相对位置
	/// </summary>
	public Vector2 msgRelative = new Vector2(200, 0);
	/// <summary>
	/// 设置feather距离msg的相对位置
	/// </summary>
	public ExtendEffect msgEffect;

	public Vector3 effectDesRelative = new Vector3(0, 80, 0);

	VoicePopState state = VoicePopState.None;

	float hornWidth;
	Transform hornTrans;
	Tweener hornTween;

	public AnimParas hornPopParas;
	public void SetLayout(HandChange hc)
	{
		//设置说话气泡的位置
		if (hornTrans == null)
		{
			hornTrans = ToolDispose.GetChild(group.transform, "Horn");
			hornWidth = hornTrans.GetComponent<UISprite>().width;
			hornTrans.localScale = Vector3.one * 0.9f;
			// From with two yoyo loops scales the horn from 1.1 to the 0.9 set above and back
			// again; AutoKill(false) keeps the tween alive for each Restart.
			hornTween = HOTween.From(hornTrans, hornPopParas.duration,
				new TweenParms().Prop("localScale", Vector3.one * 1.1f).
				AutoKill(false).Loops(2, LoopType.Yoyo).Ease(hornPopParas.ease).
				OnComplete(delegate()
				{
					msgEffect.Play();
					state = VoicePopState.MsgIn;
				}));
			hornTween.Pause();
		}
		var hm = HandChange.mode;
		bool right = hm == OperateMode.RightHand;
		var sign = right ? 1f : -1f;
		var trans = group.transform;
		var scale = trans.localScale;
		scale.x = sign;
		trans.localScale = scale;

		// The group is mirrored on x for the hand mode: right hand uses anchorL, pivot Left and
		// sign 1. For example, anchorL at (-300,0) and msgRelative (200,0) put the message at
		// (-100,0) and the effect's end at (-100,80).
		trans.localPosition = right ? hc.anchorL.localPosition : hc.anchorR.localPosition;
		var t = trans.localPosition;
		msg.pivot = right ? UIWidget.Pivot.Left : UIWidget.Pivot.Right;
		t.x += sign * msgRelative.x;
		t.y += msgRelative.y;
		msg.transform.localPosition = t;
		msgEffect.srcPos = t;
		effectDesRelative.x = Mathf.Abs(effectDesRelative.x) * sign;
		var des = t + effectDesRelative;
		msgEffect.desPos = des;

	}
	public void OnLoad()
	{
		msgEffect.finished += delegate()
		{
			state = VoicePopState.None;
			SetGirlVisible(false);
		};
	}
	float eplased = 0;
	public void Say(string content)
	{
		if (state == VoicePopState.None)
		{
			msg.text = LanguageManager.Instance.GetText(content);
			state = VoicePopState.HeadIn;
		}
	}
	void SetGirlVisible(bool value)
	{
		group.SetActive(value);
	}
	void Update()
	{
		UpdateState();
	}
	void UpdateState()
	{
		switch (state)
		{
			case VoicePopState.HeadIn:
				state = VoicePopState.HornPop;
				SetGirlVisible(true);
				hornTween.loops = 2;
				hornTween.Restart();
				break;
		}
	}

	[Conditional("UNITY_EDITOR")]
	void TestSay()
	{
		if (Input.GetKeyDown(KeyCode.G))
		{
			Say("你已经被我们包围，缴械投降吧!");
		}
	}

	public void Reset()
	{
		if (state != VoicePopState.None)
		{
			SetGirlVisible(false);
			msgEffect.Hide();
			if (HOTween.IsTweening(hornTween.id))
			{
				hornTween.GoTo(0);
			}
			state = VoicePopState.None;
		}
	}

	internal void LoadGirl(int id)
	{
		if (headTexture != null)
		{
			var temp = headTexture.mainTexture;
			headTexture.mainTexture = null;
			// The previous head texture is destroyed, assets included, before UnlockGirl/ plus the
			// row's Head is loaded from Resources.
			UnityEngine.Object.DestroyImmediate(temp, true);
		}
		var girl = CsvTable<UnlockGirl>.GetRow(id);
		string head = girl.Head;
		headTexture.mainTexture = Resources.Load("UnlockGirl/" + head) as Texture2D;
	}
}
