/*
 * Runs a left/right carousel of car models with a robot-transform loop on the car shown. A press
 * while Finished sets state to Load. Update then calls LoadNext, which steps the index cyclically
 * and places a cached model or loads one asynchronously. The new car appears at the side point,
 * and Update slides both cars until the tween covers the distance. It then hides the old car and
 * starts its robot, if loaded. Show needs SetCars and a layout call first, and Stop resets to the
 * pre-Show state.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Both headlight objects of one car, always switched together.
/// </summary>
public class CarLight {
	public GameObject left;
	public GameObject right;

	public void On(bool value) {
		left.SetActive(value);
		right.SetActive(value);
	}
}

/// <summary>
/// Caches each id's lights, found once under children named "LeftLight" and "RightLight"; later
/// calls only switch them on.
/// </summary>
public class LensSet {
	static Dictionary<int , CarLight> lights;

	public LensSet() {
		lights = new Dictionary<int, CarLight>();
	}

	public void Show(int id , Transform car) {
		if(lights.ContainsKey(id)) {
			lights[id].On(true);
		} else {
			CarLight light = new	CarLight() {
				left = ToolDispose.GetChild(car , "LeftLight").gameObject,
				right = ToolDispose.GetChild(car , "RightLight").gameObject
			};
			light.On(true);
			lights.Add(id, light);
		}
	}

	public void HideCur(int id) {
		if(lights.ContainsKey(id)) {
			lights[id].On(false);
		}
	}
}

//此脚本应该是在HOMetromap20这个场景一直存在的， 已经打开赛车界面才执行一次wakeup 仅能执行一次
public class CarSwitch : MonoBehaviour {
	#region 控制一辆赛车
	/// <summary>
	/// Id the carousel is currently heading to. Async robot loads compare against it to decide
	/// whether to start at once.
	/// </summary>
	int curCarID;
	Transform last;					//上一辆
	Transform cur;					//当前的
	int index;						//当前显示中所索引车辆的位置
	int[] carIDs;
	public CarShow carShow;		//管理器 每次实例化的时候给它一个指向
	Holoville.HOTween.TweenVar move;					//扮演插值器的作用
	Side side;									//左右按钮是控制哪一边的
	Op state;									//状态枚举
	int dir;									//左为-1 右为1 用来兼容不同方向
	Dictionary<int , Transform> loadedCars;		//已经缓存的车辆模型
	public CarDataLoader loader;
	/// <summary>
	/// When true, the next placed car goes straight to center with no slide. Stop sets it back to
	/// true.
	/// </summary>
	bool isFirst = false;

	#endregion

	#region 机器人部分
	int tempID;
	RobotTrigger robotTrigger;
	#endregion

	#region math
	/// <summary>
	/// delta is elapsed slide time fed to the tween, and distance is the tween value. lastDistance
	/// is the previous frame's value, and t is their difference.
	/// </summary>
	float delta = 0;
	float lastDistance = 0;
	float distance = 0;
	float t = 0;
	public float duration = 1;
	#endregion

	static CarSwitch mInstance = null;
	/// <summary>
	/// Uses a scene instance when one exists, otherwise instantiates the "UI/CarSwitch" asset.
	/// </summary>
	public static CarSwitch instance {
		get {
			if(mInstance == null) {
				mInstance = FindObjectOfType<CarSwitch>();
			}
			if(mInstance == null) {
				GameObject obj = AssetManager.LoadRightNow("UI/CarSwitch" , AssetGroup.SceneElement).CreateGameObject();
				mInstance = obj.GetComponent<CarSwitch>();
			}
			return mInstance;
		}
	}

	void Awake() {
		side = Side.Left;
		state = Op.Finished;
		btnLayout.Load();
		UIEventListener.Get(btnLayout.left.gameObject).onClick += (obj)=>{Left();};
		UIEventListener.Get(btnLayout.right.gameObject).onClick += (obj)=>{Right();};

		if(move == null) {
			// Tween from 0 to 1 with cubic ease-in. TouchSide overwrites endVal with the real
			// slide distance before each move.
			move = new Holoville.HOTween.TweenVar(0 , 1 , duration , Holoville.HOTween.EaseType.EaseInCubic);
		}
		if(loadedCars == null) {
			loadedCars = new Dictionary<int, Transform>();
		}
		lensControl = new LensSet();
		robots = new Dictionary<int, RobotCar>();
		robotTrigger = new RobotTrigger();
		carShow.enabled = false;
	}

	public void GetButtonTrans() {
		// For each first argument 1 to 3, registers the left button with second argument 1 and the
		// right with 2.
		for(int i = 1 ; i < 4 ; i ++ ) {
			TVController.InsertOneButton(i , 1 , btnLayout.left.transform , this.Left);
			TVController.InsertOneButton(i , 2 , btnLayout.right.transform , this.Right);
		}
	}

	public void SetCars(int[] ids) {
		carIDs = ids;
		// Arrows are hidden when there is only one car to cycle through.
		btnLayout.isVisible = ids.Length > 1;
		navi.Adjust(ids.Length);
	}
	/// <summary>
	/// 第一次设置坐标的时候用的 因为前面已经存储了要过渡的目标坐标。 当坐标系统已经被初始化过 ， 就应该调用DirectSetLayout
	/// </summary>
	/// <param name="left">Left.</param>
	/// <param name="right">Right.</param>
	public Vector3[] FirstSetLayout(UIWidget left , UIWidget right) {
		
		//获取左右两个窗口按钮的坐标， 缓存起来 等比缩放  一个是y溢出本来属于背景的遮盖 或者x溢出单个按钮区域产生的遮盖
		btnLayout.SetRelative(left , right);
		center = UI3D.GetCenter(btnLayout.leftTrans , btnLayout.rightTrans);

		Vector3[] poses = new Vector3[3];
		poses[0] = btnLayout.leftTrans.localPosition;
		poses[1] = btnLayout.rightTrans.localPosition;
		poses[2] = center;

		UpdateNaviCenter(poses);
		if(!isNaviCached) {
			isNaviCached = true;
			// Navigation dots are loaded once with the full Car table size, not the ids passed to
			// SetCars.
			int count = CarDataLoader.instance.table.Count;
			navi.Load(count , 0);
		}

		UI3D.instance.center = center;
		return poses;
	}

	bool isNaviCached = false;
	void UpdateNaviCenter(Vector3[] poses) {
		Vector3 pos = naviCenter.localPosition;
		// Only x changes, to the midpoint of the buttons. Left x -300 and right x 300 put the
		// center at 0.
		pos.x = Mathf.Lerp(poses[0].x , poses[1].x , 0.5f);
		naviCenter.localPosition = pos;
		navi.Center(pos);
	}

	/// <summary>
	/// Expects the array FirstSetLayout returned: left, right, center.
	/// </summary>
	public void DirectSetLayout(Vector3[] layout) {
		btnLayout.leftTrans.localPosition = layout[0];
		btnLayout.rightTrans.localPosition = layout[1];
		center = layout[2];
		UpdateNaviCenter(layout);
		UI3D.instance.center = center;
	}

	public void Show(int firstCarIndex) {
		// Negative indices are ignored and carShow stays disabled.
		if(firstCarIndex < 0) return;
		LoadFirstCar(firstCarIndex);
		carShow.enabled = true;
	}

	void LoadNext() {
		distance = 0f;
		state = Op.Loading;
		last = cur;
		// cur stays null while loading. Update does nothing in Loading, so it waits for the async
		// callback.
		cur = null;

		dir = side == Side.Left ? -1 : 1;

		//循环一辆接着一辆读取
		index += dir;
		if(index >= carIDs.Length) {
			index -= carIDs.Length;
		}
		if(index < 0) {
			index += carIDs.Length;
		}

		AudioManager.Instance.PlayAudio(AudioManager.Audio_NAME.Audio_Select);

		int carID = carIDs[index];
		LoadCar(carID);
		if( to != null) {
			to(carID);
		}
	}

	public Action<int> to;
	/// <summary>
	/// On a cache hit the car is placed now and state becomes Change, unless it is the first car.
	/// On a miss the state stays as the caller left it until FinishLoadCar runs.
	/// </summary>
	void LoadCar(int carID) {
		navi.isVisible = true;
		navi.SwitchTo(index);
		curCarID = carID;
		//检查是否已经缓存
		if(!loadedCars.ContainsKey(carID)) {
			LoadCarAsync(carID);
		} else {
			//如果今天被缓存 则重新指到它的位置并开始位移
			cur = loadedCars[carID];
			// Pressing Left makes the new car enter at SideR. dir is -1, so it slides toward
			// center from the right.
			Vector3 pos = side == Side.Left ? SideR : sideL;
			if(isFirst) {
				isFirst = false;
				pos = center;
			}else{
				state = Op.Change;
			}

			ShowAt(ref pos);

			if(robots.ContainsKey(curCarID)) {
				robotTrigger.Begin(robots[curCarID]);
			}
		}
		
	}

	/// <summary>
	/// Loads the first car.
	/// </summary>
	/// <param name="seq">Seq.</param>
	void LoadFirstCar(int seq) {
		// Places the car at seq directly at center with state Finished, so no slide runs.
		isFirst = true;
		state = Op.Finished;
		index = seq;
		int carID = carIDs[index];
		LoadCar(carID);
		if( to != null) {
			to(carID);
		}
	}

	void LoadCarAsync(int id) {
		Car csv = loader.GetTable(id);
		int modelID = csv.ModelID;
		string path = CsvTable<Model>.GetRow(modelID).AssetPath;
		// Model path comes from Car.ModelID through the Model table. The car id rides along as
		// pArgs[0].
		AssetManager.LoadAsync(this , path , FinishLoadCar , AssetGroup.Forever , id);
	}

	IEnumerator UseGreatShader(Transform model) {
		CarDispose.ToFlashShader(model);
		yield return null;
	}

	void FinishLoadCar(AssetResout pAssetResout , object[] pArgs) {
		//AssetManager.GetAsset 取得
		Transform l_Obj = pAssetResout.CreateGameObject().transform;
		// Ids beyond the Int16 range would throw OverflowException here.
		int carID = Convert.ToInt16(pArgs[0]);
		// The coroutine runs up to its yield immediately, so the shader is applied before the
		// model is shown.
		StartCoroutine(UseGreatShader(l_Obj));
		//完成创建物体并赋值 itemUnit 之后 缓存下来
		if(l_Obj != null) {
			loadedCars.Add(carID , l_Obj);
			cur = l_Obj;
			Vector3 pos;
			//如果是第一辆 直接定到中间
			if(isFirst) {
				isFirst = false;
				pos = center;
			} else {
				pos = side == Side.Left ? SideR : sideL;
				state = Op.Change;
			}
			ShowAt(ref pos);
		}

		//机器人读取

		int transformID = loader.table[carID].TransformID;

		// A robot is loaded only when the car has a nonzero TransformID and Config.canTransform is
		// set. The car transform is passed as pArgs[1] so the robot can be parented to it.
		if(transformID != 0 && Config.canTransform) {
			string robotPath = CsvTable<Model>.GetRow(transformID).AssetPath;
			AssetManager.LoadAsync(this , robotPath , FinishLoadRobotModel , AssetGroup.Forever , carID , l_Obj);
		}
	}

	//机器人资源读取 并缓存
	void FinishLoadRobotModel(AssetResout pAssetResout, object[] pArgs) {
		//AssetManager.GetAsset 取得
		int carID = Convert.ToInt16(pArgs[0]);
		Transform carTrans = pArgs[1] as Transform;
		//使用car的变换初始化robot的变换
		GameObject robotObj = pAssetResout.CreateGameObject();
		RobotCar robot = new RobotCar(robotObj , carTrans);
		CarDispose.ToFlashShader(robotObj.transform);
		robots.Add(carID , robot);
		// If the player has moved to another car, the robot is only cached. LoadCar or the end of
		// a later slide starts it.
		if(carID == curCarID) {
			robotTrigger.Begin(robot);
		}

		// The shared transform effect is loaded once, after the first robot.
		if(!isLoadedFx) {
			isLoadedFx = true;
			LoadRobotFx();
		}
	}

	/// <summary>
	/// Resets the car to a 160-degree yaw, makes it the carShow target and switches its lights on.
	/// </summary>
	void ShowAt(ref Vector3 pos) {
		cur.position = pos;
		cur.eulerAngles = initEulers;
		cur.gameObject.SetActive(true);
		carShow.car = cur;
		lensControl.Show(tempID , cur);
	}
	#region 按钮殊途
	public void Right() {
		TouchSide(Side.Right);
	}

	public void Left() {
		TouchSide(Side.Left);
	}

	/// <summary>
	/// side is stored on every press, but a move only starts when the carousel is Finished.
	/// </summary>
	void TouchSide(Side side) {
		this.side = side;

		if(state == Op.Finished) {
			if(begin != null) {
				begin();
			}
			// Stops and restores the current robot before the car slides out.
			robotTrigger.Clear();
			state = Op.Load;
			Vector3 temp = side == Side.Left ? SideR : sideL;
			// Slide length is the x gap between the entry point and center. SideR.x 8 and center.x
			// 0 give 8 units.
			float val = Mathf.Abs(temp.x - center.x);
			move.endVal = val;
		}
	}
	#endregion

	[HideInInspector]
	public Vector3 center;
	[HideInInspector]
	public Vector3 sideL;
	[HideInInspector]
	public Vector3 SideR;
	static Vector3 initEulers = Vector3.up * 160;

	void Update() {
		if(robotTrigger != null) {
			robotTrigger.Update();
		}
		switch(state) {
			case Op.Load:
				LoadNext();
				break;
			case Op.Change:
				// Both cars move by the per-frame increment, so their total travel matches the
				// tween value. Readings of 3.2 then 4.0 move them 0.8.
				lastDistance = distance;
				delta += Time.deltaTime;
				distance = move.Update(delta);
				if(distance >= move.endVal) {
					delta = 0;
					state = Op.Finished;
					// Runs once the tween reaches endVal: the old car is hidden and the new car's
					// robot cycle can start.
					last.gameObject.SetActive(false);
					if(robots.ContainsKey(curCarID)) {
						robotTrigger.Begin(robots[curCarID]);
					}
				}
				//因为位移算法是 move 不同帧的差值 两帧吧 所以要记录位移变化的实际值
				t = distance - lastDistance;
				last.Translate(Vector3.right * dir * t , Space.World);
				cur.Translate(Vector3.right * dir * t , Space.World);
				break;
		}
	}

	/// <summary>
	/// Returns to the pre-Show state. The next Show places its car at center again.
	/// </summary>
	public void Stop() {
		if(cur != null)
			cur.gameObject.SetActive(false);
		robotTrigger.Clear();
		btnLayout.isVisible = false;
		carShow.car = null;
		begin = null;
		isFirst = true;
		state = Op.Finished;
		carShow.enabled = false;
		navi.isVisible = false;
	}
	#region 机器人

	bool isLoadedFx = false;

	void LoadRobotFx() {
		// Effect path comes from the Effect table row Config.TransFx.
		string path = CsvTable<Effect>.GetRow(Config.TransFx).AssetPath;
		AssetManager.LoadAsync(this , path , FinishBirthFx , AssetGroup.Forever);
	}
	void FinishBirthFx(AssetResout pAssetResout , object[] pArgs) {
		GameObject fx = pAssetResout.CreateGameObject();
		// The auto-destroy script is disabled so one effect instance can be shown on every
		// transform.
		fx.GetComponent<EfffectDestroy>().enabled = false;
		fx.SetActive(false);
		robotTrigger.fx = fx;
	}

	/// <summary>
	/// Pairs a robot model with the car root it is parented to at zero local offset. The root's
	/// first child is treated as the car body, and the robot's first child holds the Animator. The
	/// animId integer selects robot, wait, run and car animations as 1, 2, 4 and 3.
	/// </summary>
	public class RobotCar {
		public Animator robotAnimator;
		GameObject robot;
		GameObject car;
		Transform robotTrans;
		public RobotCar(GameObject robotObj , Transform parent) {
			robot = robotObj;
			robot.transform.FindChild("body").localScale = Vector3.one;
			robot.SetActive(false);

			car = parent.GetChild(0).gameObject;
			robotTrans = robot.transform;
			robotTrans.parent = parent;
			robotTrans.localPosition = Vector3.zero;
			robotTrans.localRotation = Quaternion.identity;
			robotAnimator = robotTrans.GetChild(0).GetComponent<Animator>();
		}

		public GameObject Robot {
			get {
				return robot;
			}
		}

		public const string RobotState = "transform";
		public const string CarState = "transform_car";
		const string animID = "animId";
		/// <summary>
		/// Both sizes are unit scale, so ToNormalSize and ToRunSize currently set the same scale.
		/// </summary>
		static Vector3 Size_normal = Vector3.one * 1;
		static Vector3 Size_run = Vector3.one * 1;

		public void ToRobot() {
			car.SetActive(false);
			robot.SetActive(true);
			RobotZoom.instance.ZoomOut(0.5f);
			robotAnimator.SetInteger(animID , 1);
			AudioManager.Instance.PlayAudio(224);
		}

		public void Run() {
			robotAnimator.SetInteger(animID , 2);
		}

		public void ToCar() {
			robotAnimator.SetInteger(animID , 3);
			AudioManager.Instance.PlayAudio(224);
			RobotZoom.instance.ZoomIn(0.3f);
		}

		public void RobotWait() {
			robotAnimator.SetInteger(animID , 4);
		}

		public void ShowCar() {
			car.SetActive(true);
			robot.SetActive(false);
			
		}
		//一般是切换到另外一辆车的时候 由于还是变成了机器人 比例还是有点异样 则需要load new car 及时切换该车辆显示状态 为车辆属性 不是机器人
		public void Restore() {
			robotTrans.localScale = Size_normal;
			car.SetActive(true);
			robot.SetActive(false);
			RobotZoom.instance.ZoomIn(0.3f);
		}

		public void ToNormalSize() {
			robotTrans.localScale = Size_normal;
		}

		public void ToRunSize() {
			robotTrans.localScale = Size_run;
		}
	}

	Dictionary<int , RobotCar> robots;

	/// <summary>
	/// Per-frame state machine for the model given to Begin. Car waits on the clock, then
	/// transforms and shows the effect on the robot. ToRobot waits until the animation has played
	/// past robotFactor. RobotPeriod waits, then runs, and RobotRun waits robotStatusTime, then
	/// transforms back. CarPeriod1 restores size at 40% of the animation, and CarPeriod2 shows the
	/// car at 95%, repeating the loop.
	/// </summary>
	public  class RobotTrigger {
		CarStatus status;
		RobotCar model;
		Clock clock;
		public GameObject fx;
		/// <summary>
		/// Equals 0.4, the fraction of the back-to-car animation at which normal size is restored.
		/// </summary>
		static float carP1Factor = 1f / 2.5f;
		static float robotFactor = 1;
		public float carStatusTime = 2; 
		public float robotStatusTime = 5;

		public RobotTrigger() {
			clock = new Clock();
		}
		public void Update() {
			if(model != null) {
				UpdateState();
			}
		}

		public void Begin(RobotCar robotCar) {
			model = robotCar;
		}

		void UpdateState() {
			switch(status) {
				case CarStatus.Car:
					if(clock.isDone(ref carStatusTime)) {
						status = CarStatus.ToRobot;
						model.ToRobot();
						if(fx != null) {
							FxWithRobot(fx , model.Robot);
							fx.SetActive(true);
						}
					}
					break;
				case CarStatus.ToRobot:
					if(IsAniming(RobotCar.RobotState , robotFactor)) {
						if(fx != null)
							fx.SetActive(false);
						model.ToRunSize();
						model.RobotWait();
						status = CarStatus.RobotPeriod;
					}
					break;
				case CarStatus.RobotPeriod:
					if(clock.isDone(ref carStatusTime)) {
						model.Run();
						status = CarStatus.RobotRun;
					}
					break;
				case CarStatus.RobotRun:
					if(clock.isDone(ref robotStatusTime)) {
						status = CarStatus.CarPeriod1;
						model.ToCar();
						if(fx != null) {fx.SetActive(true);}
					}
					break;
				case CarStatus.CarPeriod1:
					if(IsAniming(RobotCar.CarState , carP1Factor)) {
						model.ToNormalSize();
						status = CarStatus.CarPeriod2;
					}
					break;
				case CarStatus.CarPeriod2:
					if(IsAniming(RobotCar.CarState , 0.95f)) {
						model.ShowCar();
						status = CarStatus.Car;
						if(fx != null) {fx.SetActive(false);}
					}
					break;
			}
		}

		void SetRun(object[] pParams) {
			model.ToRunSize();
		}

		/// <summary>
		/// Restores the car, resets the clock and returns status to Car, so the next Begin starts
		/// from the waiting phase.
		/// </summary>
		public void Clear() {
			if(model != null) {
				clock.Clear();
				model.Restore();
				model = null;
				status = CarStatus.Car;
				if(fx != null)
					fx.SetActive(false);
			}
		}

		/// <summary>
		/// True once layer 0's current state has passed normalized time p and no transition is
		/// running. A p of 1 means one full play.
		/// </summary>
		bool IsAniming(string name , float p) {
			if(model.robotAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > p  && !model.robotAnimator.IsInTransition(0)) {
				
				return true;
			}
			return false;
		}

		void FxWithRobot(GameObject fx , GameObject robot) {
			Transform fxTrans = fx.transform;
			// Attaches the effect to the robot's "Fx" child with an identity local transform.
			Transform bladeTrans = ToolDispose.GetChild(robot.transform , "Fx");
			fxTrans.parent = bladeTrans;
			fxTrans.localPosition = Vector3.zero;
			fxTrans.localRotation = Quaternion.Euler(0 , 0 , 0);
			fxTrans.localScale = Vector3.one;
		}

		public enum CarStatus {
			Car,
			ToRobot,
			RobotRun,
			CarPeriod1,
			CarPeriod2,
			RobotPeriod
		}
	}

	#endregion

	/// <summary>
	/// Position within the ids given to SetCars, not a car id.
	/// </summary>
	public int curCarIndex {
		get {
			return index;
		}
	}

	public SwitchBtnLayout btnLayout;
	public DelayPageDotNavi navi;
	public Transform naviCenter;
	public LensSet lensControl;
	/// <summary>
	/// Loading means waiting for an async model, and Update does nothing in it. Load is handled by
	/// LoadNext on the next frame.
	/// </summary>
	public enum Op {
		Finished,
		Load,
		Change,
		Loading
	}

	public enum Side {
		Left,
		Right
	}

	public System.Action begin;
}
