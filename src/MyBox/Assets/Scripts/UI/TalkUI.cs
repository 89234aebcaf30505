/*
 * Drives the NGUI talk-screen pieces. TalkChara swaps a character sprite's atlas and image and
 * tints it for focus, and TalkWindow pops a window. Each owns a TalkPopEffect that scales a
 * transform from zero up to one along a HOTween TweenVar. Play arms the effect, the owner's Update
 * advances it every frame, and the effect switches itself off when the tween value reaches 1.
 */
using UnityEngine;

using Holoville.HOTween;

[RequireComponent(typeof(UISprite))]
public class TalkChara : MonoBehaviour
{
	public bool isTalked
	{
		get
		{
			// True once the pop animation has finished, or before it was ever played.
			return !pop.enabled;
		}
	}

	private static Color focusColor = Color.white;
	private static Color loseFocusColor = Color.grey;

	private UISprite sprite;

	public TalkPopEffect pop;

	private string altas;

	public static float duration = 0.2f;

	public bool isChanged
	{
		get;
		private set;
	}

	void Awake()
	{
		sprite = gameObject.GetComponent<UISprite>();

		pop = new TalkPopEffect(sprite.transform, duration);

		altas = string.Empty;
	}

	public void Pop()
	{
		pop.Play();
	}

	public void Hide()
	{
		sprite.atlas = null;
		altas = null;
	}

	void Update()
	{
		pop.Update();
	}

	/// <summary>
	/// isChanged reports whether the atlas or the sprite name actually changed. The atlas prefab is
	/// loaded from Resources only when its name differs from the cached one.
	/// </summary>
	public void Change(string img, string altas)
	{
		isChanged = false;

		if (this.altas != altas)
		{
			GameObject atlas = Resources.Load(altas) as GameObject;
			UIAtlas ui = atlas.GetComponent<UIAtlas>();

			sprite.atlas = ui;

			isChanged = true;

			this.altas = altas;
		}

		if (sprite.spriteName != img)
		{
			sprite.spriteName = img;
			isChanged = true;
		}
	}

	public void Focus(bool value)
	{
		sprite.color = value ? focusColor : loseFocusColor;
	}
}

public class TalkPopEffect
{
	private TweenVar anim;

	private float past;
	private float t;

	private Transform widget;

	public TalkPopEffect(Transform widget, float duration)
	{
		anim = new TweenVar(0, 1, duration);
		anim.easeType = EaseType.EaseInElastic;

		this.widget = widget;
		enabled = false;
	}

	public EaseType ease
	{
		set
		{
			anim.easeType = value;
		}
	}

	public bool enabled
	{
		get;
		private set;
	}

	public void Update()
	{
		if (enabled)
		{
			past += Time.deltaTime;
			// past holds the elapsed seconds since Play, and the tween is sampled at that time.
			t = anim.Update(past);
			if (t >= 1f)
			{
				// past is reset only when the animation completes, so calling Play again
				// mid-animation resumes from the elapsed time.
				past = 0;
				t = 1f;
				enabled = false;
			}

			widget.localScale = Vector3.one * t;
		}
	}

	public void Play()
	{
		enabled = true;
		// Starting at scale zero makes the widget grow out of nothing on the next Update calls.
		widget.localScale = Vector3.zero;
	}

	public void Play(Transform widget)
	{
		this.widget = widget;
		Play();
	}
}

public class TalkWindow : MonoBehaviour
{
	public Transform window;

	public TalkPopEffect windowPop;

	public float duration = 0.2f;

	void Start()
	{
		windowPop = new TalkPopEffect(window, duration);
	}

	void Update()
	{
		windowPop.Update();
	}

	public void Pop()
	{
		windowPop.Play();
	}
}
