/*
 * Runs the title screen. The first Start press hides the control texture and begins an intro
 * animation, and the next press enters the game. The intro is a state machine stepped from Update:
 * each state starts HOTween tweens or waits on a Clock against a delay field before moving on. The
 * order is car, the blue and black cars, tiger, logo, camera shake, then blinking headlights and
 * the Start button. OnLoad caches the child transforms and their resting positions, and OnShow
 * offsets and shrinks them into the intro's starting pose.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class UIStart : UIBase
{
	private const string SM_FIRST_PLAY = "SM_FIRST_PLAY";

	public enum AnimStatus
	{
		None,
		CarIn,
		OtherCar,
		Tiger,
		LogoIn,
		Shake,
		Start
	}

	public UIButton btn_Start;

	public GameObject ControlTex;

	public float carSrcScale = 0.9f;

	public float tigerScale = 0.4f;

	public float carRushIn = 2f;

	/// <summary>
	/// Subtracted from each car's resting position to give its start point, so the tweens carry it
	/// back by this amount.
	/// </summary>
	public Vector3 carOffset = new Vector2(-60f, 20f);

	public float carLightCycle = 0.5f;

	public int carFleshTimes = 3;

	public float otherCarDelay = 0.1f;

	public float logoDelay = 0.5f;

	public float logoIn = 0.3f;

	public float shakeDelay = 0.5f;

	public float shakeDuration = 0.5f;

	public float shakePx = 5f;

	public float smokeIn = 0.5f;

	/// <summary>
	/// Stays true until the first Start press. While true, the intro state machine is idle and
	/// OnShow only hides the start label.
	/// </summary>
	private bool isShowControl = true;

	private Transform car;

	private Transform black;

	private Transform blue;

	private Transform tiger;

	private UITexture[] lights;

	private Transform trans;

	private AnimStatus status;

	/// <summary>
	/// Captured in OnLoad as resting positions. OnShow offsets from them, and the tweens return the
	/// objects to them.
	/// </summary>
	private Vector3 carFinialPos;

	private Vector3 blueFinialPos;

	private Vector3 blackFinialPos;

	private Vector3 tigerFinialPos;

	private Vector3 girlFinalPos;

	private GameObject logo;

	private ParticleSystem spark;

	private Clock clock;

	private GameObject UItx_start;

	public override void OnLoad()
	{
		base.OnLoad();
		trans = transform;
		EventDelegate.Add(btn_Start.onClick, StartGame);
		if (car == null)
		{
			car = trans.FindChild("Car");
		}
		if (black == null)
		{
			black = trans.FindChild("black");
		}
		if (blue == null)
		{
			blue = trans.FindChild("blue");
		}
		if (tiger == null)
		{
			tiger = trans.FindChild("tiger");
		}

		UItx_start = trans.FindChild("UItx_start").gameObject;

		var logoT = trans.FindChild("Logo");
		spark = logoT.GetChild(0).particleSystem;
		logo = logoT.gameObject;

		// Doubled before use as the yoyo loop count, so the default 3 becomes 6.
		carFleshTimes *= 2;
		lights = new UITexture[2];
		lights[0] = car.FindChild("LightL").GetComponent<UITexture>();
		lights[1] = car.FindChild("LightR").GetComponent<UITexture>();
		carFinialPos = car.localPosition;
		blueFinialPos = blue.localPosition;
		blackFinialPos = black.localPosition;
		tigerFinialPos = tiger.localPosition;
		ShakeCamera.instance.Duration = shakeDuration;
		ShakeCamera.instance.Magnitude = shakePx;
		clock = new Clock();
		// Earlier tween durations are folded into later waits. With the defaults, logoDelay
		// becomes 0.5 + 2 = 2.5 and shakeDelay becomes 0.5 + 0.3 = 0.8, which covers the logo's
		// scale-in.
		logoDelay += carRushIn;
		shakeDelay += logoIn;
	}

	public override void GetButtonTrans()
	{
		base.GetButtonTrans();
		TVController.AddOneButton(btn_Start.transform, StartGame);
	}

	private void OnEnable()
	{
		var resultControl = ResultControl.instance;
		var ui3D = UI3D.instance;
		// On every enable, wires CarSwitch to the car data loader and reloads function lock state.
		// A first-play save also calls SendTongJi with "FirstEnterStart".
		CarSwitch.instance.loader = CarDataLoader.instance;

		FuncLockControl.instance.OnLoad();

		if (Save.GetSettingsData().isFirstPlay)
		{
			UIseLoader.SendTongJi("FirstEnterStart");
		}
	}

	public override void OnShow()
	{
		base.OnShow();
		if (isShowControl)
		{
			UItx_start.SetActive(false);
		}
		else
		{
			status = AnimStatus.CarIn;
			btn_Start.gameObject.SetActive(false);
			logo.SetActive(false);
			for (int i = 0; i < lights.Length; i++)
			{
				lights[i].color = Color.white;
			}
			car.localPosition = carFinialPos - carOffset;
			car.localScale = Vector3.one * carSrcScale;
			blue.localPosition = blueFinialPos - carOffset;
			blue.localScale = Vector3.one * carSrcScale;
			black.localPosition = blackFinialPos - carOffset;
			black.localScale = Vector3.one * carSrcScale;
			tiger.localScale = Vector3.one * tigerScale;
			status = AnimStatus.CarIn;
			TVController.SetPageState(TVController.PageState.Page_Start);
		}
	}

	private void StartGame()
	{
		// The first press leaves the control screen and reruns OnShow, which now takes the intro
		// branch. Later presses leave the start screen.
		if (isShowControl)
		{
			isShowControl = false;
			ControlTex.SetActive(false);
			OnShow();
		}
		else
		{
			// When the save's first-enter flag is set, this goes straight into the CG level
			// instead of the Main UI.
			if (Save.GetGKData().firstEnter)
			{
				BeginCG();
				UIseLoader.SendTongJi("FengMian");
				Pay.SendPush();
			}
			else
			{
				UIChange.instance.ChangeTo("Main");
			}
			Config.canShowErr = true;
			TVController.SetPageState(TVController.PageState.Page_Main);
		}
	}

	private void BeginCG()
	{
		// Selects the CG level, readies the saved selected car, starts the game and blocks TV
		// exit.
		UIManager.GetUI<UIChapters>().SelectCGGK();
		int selected = Save.GetCarData().selected;
		Debug.Log("selected = " + selected);
		UIReady ready = UIManager.GetUI<UIReady>();
		ready.SetCgCar(selected);
		ready.Game();
		TVController.SetCanExit(false);
	}

	private void Update()
	{
		UpdateStatus();
	}

	private void UpdateStatus()
	{
		if (isShowControl)
		{
			return;
		}
		// Each waiting case advances only after its Clock wait passes, so at most one state
		// changes per frame. None falls to default and does nothing.
		switch (status)
		{
			case AnimStatus.CarIn:
				HOTween.To(car, carRushIn, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));
				HOTween.To(car, carRushIn, new TweenParms().Prop("localPosition", carFinialPos).Ease(EaseType.EaseOutBack));
				status = AnimStatus.OtherCar;
				break;
			case AnimStatus.OtherCar:
				if (clock.isDone(ref otherCarDelay))
				{
					HOTween.To(blue, carRushIn, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));
					HOTween.To(blue, carRushIn, new TweenParms().Prop("localPosition", blueFinialPos).Ease(EaseType.EaseOutBack));

					HOTween.To(black, carRushIn, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));
					HOTween.To(black, carRushIn, new TweenParms().Prop("localPosition", blackFinialPos).Ease(EaseType.EaseOutBack));
					status = AnimStatus.Tiger;
				}
				break;
			case AnimStatus.Tiger:
				// Reuses otherCarDelay as its wait.
				if (clock.isDone(ref otherCarDelay))
				{
					HOTween.To(tiger, carRushIn, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));
					status = AnimStatus.LogoIn;
				}
				break;
			case AnimStatus.LogoIn:
				if (clock.isDone(ref logoDelay))
				{
					logo.SetActive(true);
					// Tweens the logo from 3x down to its current scale, then plays the spark
					// particles, children included, on completion.
					HOTween.From(logo.transform, logoIn, new TweenParms().Prop("localScale", Vector3.one * 3f).Ease(EaseType.EaseInQuad).OnComplete(() =>
					{
						spark.Play(true);
					}));
					status = AnimStatus.Shake;
				}
				break;
			case AnimStatus.Shake:
				if (clock.isDone(ref shakeDelay))
				{
					ShakeCamera.instance.Shake(trans);
					status = AnimStatus.Start;
				}
				break;
			case AnimStatus.Start:
				// Waits shakeDuration, the same value given to ShakeCamera, so the button appears
				// when the shake ends.
				if (clock.isDone(ref shakeDuration))
				{
					status = AnimStatus.None;
					for (int i = 0; i < lights.Length; i++)
					{
						// Fades each headlight to clear and back in yoyo loops, carLightCycle per
						// loop.
						HOTween.To(lights[i], carLightCycle, new TweenParms().Prop("color", Color.clear).Ease(EaseType.EaseInOutQuad).Loops(carFleshTimes, LoopType.Yoyo));
					}
					btn_Start.gameObject.SetActive(true);
					UItx_start.SetActive(true);
				}
				break;
			default:
				break;
		}
	}

	private static void SetParticleRenderQ(ParticleSystem system, int value)
	{
		system.renderer.material.renderQueue = value;
	}
}
