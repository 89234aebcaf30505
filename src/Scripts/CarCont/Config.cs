/// <summary>
/// Holds the game's tuning values, audio and effect ids, prices and text settings as static fields.
/// Init fills them from the MainConfig CSV table, reading rows strictly by position from row 1
/// upward, so the order of its assignments is the row layout of the table. Gameplay code such as
/// Main and MissileData then reads the fields directly. Init needs the CSV tables already loaded,
/// which Main.StartGame provides by calling it only after MainAsset has finished loading the config
/// files. canTransform and canShowErr are not read from the table; Main sets them at runtime.
/// </summary>
public class Config
{
    /// <summary>
    /// Set to true at the end of Main.Start; Init leaves it unchanged.
    /// </summary>
    public static bool canTransform;

    /// <summary>
    /// Forced false by Init and by Main.Start; while it is false, Main.PostInfo keeps rescheduling
    /// itself and Main.Update shows no error label.
    /// </summary>
    public static bool canShowErr;

    /// <summary>
    /// 速度变化比例
    /// </summary>
    public static float SpeedBL;

    /// <summary>
    /// 左右加速度
    /// </summary>
    public static float HorAccelSpeed;

    /// <summary>
    /// 左右加速度减速度
    /// </summary>
    public static float HorCutSpeed;

    /// <summary>
    /// 速度比例8
    /// </summary>
    public static float MaxHorSpeed;

    /// <summary>
    /// 最小左右速度
    /// </summary>
    public static float MinHorSpeed;

    /// <summary>
    /// 左右速度与角度比例
    /// </summary>
    public static float HorVerBL;

    /// <summary>
    /// 摄像机前视
    /// </summary>
    public static float CameraFS;

    /// <summary>
    /// 摄像机后视
    /// </summary>
    public static float CameraBS;

    /// <summary>
    /// 摄像机侧视
    /// </summary>
    public static float CameraML;

    /// <summary>
    /// 加速超车显示距离
    /// </summary>
    public static float OverTakeDis;

    /// <summary>
    /// 胜利车身离终点距离
    /// </summary>
    public static float IsOverTakeDis;

    /// <summary>
    /// 连续超车时间
    /// </summary>
    public static float LXOverTakeTime;

    /// <summary>
    /// 漂移速度
    /// </summary>
    public static float InDriftSpeed;

    /// <summary>
    /// 漂移转向角度
    /// </summary>
    public static float DriftTurnAngle;

    /// <summary>
    /// 追到怪物减速停驻距离
    /// </summary>
    public static float PursueStopLen;

    /// <summary>
    /// 追到怪物后速度减速比
    /// </summary>
    public static float PursueSpeedBL;

    /// <summary>
    /// 阻挡道具用于离玩家车距离
    /// </summary>
    public static float BlockDisMin;

    /// <summary>
    /// 阻挡道具存在最大距离
    /// </summary>
    public static float BlockDisMax;

    /// <summary>
    /// 大赛车漂移音效id
    /// </summary>
    public static int DriftAudio;

    /// <summary>
    /// 低速行驶音效id
    /// </summary>
    public static int SpeedLowAudio;

    /// <summary>
    /// 冲击音效id
    /// </summary>
    public static int ImpactAudio;

    /// <summary>
    /// 油门音效id
    /// </summary>
    public static int AccelAudio;

    /// <summary>
    /// 碰撞受击音效
    /// </summary>
    public static int BumbAudio;

    /// <summary>
    /// 背景音乐
    /// </summary> 
    public static int BgMusic;

    /// <summary>
    /// 大赛车变形音效
    /// </summary>
    public static int TransFx;

    /// <summary>
    /// 解锁变形等级I
    /// </summary>
    public static int DestronUnlockLevel;

    /// <summary>
    /// 赠送钻石信息链接
    /// </summary>
    public static string GongGaoUrl;

    /// <summary>
    /// 金钱礼包
    /// </summary>
    public static int GatGold;

    /// <summary>
    /// 体力礼包
    /// </summary>
    public static int GatEnergy;

    /// <summary>
    /// 加速 fx 
    /// </summary>
    public static int SpeedFxId;

    /// <summary>
    /// 车轮旋转角度
    /// </summary>
    public static int WheeMaxTurnAngle;

    /// <summary>
    /// 碰撞汽车左右掉落速度
    /// </summary>
    public static float HitDropSpeed;

    /// <summary>
    /// 加速比   
    /// </summary>
    public static float AccelerateBL;

    /// <summary>
    /// RMB复活价格
    /// </summary>
    public static int ReviveRmb;

    /// <summary>
    /// Row 35 of the config table, parsed as an integer.
    /// </summary>
    public static int ReviveBillID;

    /// <summary>
    /// Row 36, integer.
    /// </summary>
    public static int InitDiamond;

    /// <summary>
    /// Row 37, integer.
    /// </summary>
    public static int InitCoin;

    /// <summary>
    /// Row 38, float.
    /// </summary>
    public static float CoinLen;

    /// <summary>
    /// Row 39, integer.
    /// </summary>
    public static int OverTakeBuff;

    /// <summary>
    /// Row 40, kept as raw text with no parsing.
    /// </summary>
    public static string HuoDongJason;

    /// <summary>
    /// 导弹最大速度
    /// </summary>
    public static int MisMaxSpeed;

    /// <summary>
    /// 导弹起始加速度
    /// </summary>
    public static int MisAcSpeed;

    /// <summary>
    /// 导弹转弯初始速度
    /// </summary>
    public static int MisTurnSpeed;

    /// <summary>
    /// 队友最大速度
    /// </summary>
    public static int followSpeed;

    /// <summary>
    /// 车撞击横向速度
    /// </summary>
    public static float HorHitStartSpeed;

    /// <summary>
    /// Row 46, float.
    /// </summary>
    public static float HorHitDrag;

    /// <summary>
    /// Row 47, float.
    /// </summary>
    public static float BeHitSpeed;

    /// <summary>
    /// Row 51, raw text; Init passes over rows 48 to 50 before reading it.
    /// </summary>
    public static string AfterFirstExchange;

    /// <summary>
    /// Row 52, raw text.
    /// </summary>
    public static string SpeedSection;

    /// <summary>
    /// Row 53, float.
    /// </summary>
    public static float HitStopTime;

    /// <summary>
    /// Row 54, integer audio id.
    /// </summary>
    public static int TransformAudio;

    /// <summary>
    /// Row 55, integer audio id.
    /// </summary>
    public static int PointAudio;

    /// <summary>
    /// Row 56, float.
    /// </summary>
    public static float ZhiYinDis;

    /// <summary>
    /// Row 57, raw text.
    /// </summary>
    public static string StartPropJson;

    /// <summary>
    /// Row 58, integer.
    /// </summary>
    public static int CoinToDiamond;

    /// <summary>
    /// Row 59, split on commas into a float array by CsvDispose.StringToFloats.
    /// </summary>
    public static float[] CarBirthSpeed;

    /// <summary>
    /// Row 60, float.
    /// </summary>
    public static float NpcMinSpeed;

    /// <summary>
    /// Row 61, raw text; rows 62 and 63 fill the next two strings the same way.
    /// </summary>
    public static string VipPopupContent;

    public static string VipInstruction;

    public static string VipLoginHint;
    
    /// <summary>
    /// Row 64, converted with CsvDispose.StringToBool.
    /// </summary>
    public static bool IsYDJD;

    /// <summary>
    /// Row 67; Init passes over rows 65 and 66 before reading it.
    /// </summary>
    public static float GiftPackPopupP;

    /// <summary>
    /// Row 68, raw text.
    /// </summary>
    public static string AiPaiContent;
    
    /// <summary>
    /// Row 69, integer.
    /// </summary>
    public static int ChannelType;

    /// <summary>
    /// Row 70, raw text.
    /// </summary>
    public static string LanguageType;

    /// <summary>
    /// Row 71, float; rows 72 to 74 fill the next three integers in order.
    /// </summary>
    public static float HorAngle;

    public static int DefaultCameraId;

    public static int ChangeCameraId;

    public static int RoadNum;

    /// <summary>
    /// Row 75, float.
    /// </summary>
    public static float NpcViewLen;

    /// <summary>
    /// Row 76, float.
    /// </summary>
    public static float NpcMinLen;

    /// <summary>
    /// Row 77, the last row Init reads.
    /// </summary>
    public static int BeeId;

    /// <summary>
    /// Returns the raw StrValue text of MainConfig row pIndex; every typed field in Init is parsed
    /// from this string.
    /// </summary>
    private static string GetValue(int pIndex)
    {
        return CsvTable<MainConfig>.GetRow(pIndex).StrValue;
    }

    /// <summary>
    /// Every assignment looks up a table row, so this must run after CsvManager has loaded the
    /// tables; calling it again re-reads every value.
    /// </summary>
    public static void Init()
    {
        ///不显示错误信息
        canShowErr = false;
        // 读取config表
        int index = 1;
        {
            // index moves up by one after each read, so inserting or removing a line shifts every
            // later field onto a different row; for example, SpeedBL reads row 1 and BeHitSpeed
            // reads row 47.
            SpeedBL = CsvDispose.StringToFloat(GetValue(index++), 0);

            HorAccelSpeed = CsvDispose.StringToFloat(GetValue(index++), 0);

            HorCutSpeed = CsvDispose.StringToFloat(GetValue(index++), 0);

            MaxHorSpeed = CsvDispose.StringToFloat(GetValue(index++), 0);

            MinHorSpeed = CsvDispose.StringToFloat(GetValue(index++), 0);

            HorVerBL = CsvDispose.StringToFloat(GetValue(index++), 0);

            CameraFS = CsvDispose.StringToFloat(GetValue(index++), 0);

            CameraBS = CsvDispose.StringToFloat(GetValue(index++), 0);

            CameraML = CsvDispose.StringToFloat(GetValue(index++), 0);

            OverTakeDis = CsvDispose.StringToFloat(GetValue(index++), 0);

            IsOverTakeDis = CsvDispose.StringToFloat(GetValue(index++), 0);

            LXOverTakeTime = CsvDispose.StringToFloat(GetValue(index++), 0);

            InDriftSpeed = CsvDispose.StringToFloat(GetValue(index++), 0);

            DriftTurnAngle = CsvDispose.StringToFloat(GetValue(index++), 0);

            PursueStopLen = CsvDispose.StringToFloat(GetValue(index++), 0);

            PursueSpeedBL = CsvDispose.StringToFloat(GetValue(index++), 0);

            BlockDisMin = CsvDispose.StringToFloat(GetValue(index++), 0);

            BlockDisMax = CsvDispose.StringToFloat(GetValue(index++), 0);

            DriftAudio = CsvDispose.StringToInt(GetValue(index++), 0);

            SpeedLowAudio = CsvDispose.StringToInt(GetValue(index++), 0);

            ImpactAudio = CsvDispose.StringToInt(GetValue(index++), 0);

            AccelAudio = CsvDispose.StringToInt(GetValue(index++), 0);

            BumbAudio = CsvDispose.StringToInt(GetValue(index++), 0);

            // Row 24; Main.FinisLoadUI plays this id once all UI has loaded.
            BgMusic = CsvDispose.StringToInt(GetValue(index++), 0);

            TransFx = CsvDispose.StringToInt(GetValue(index++), 0);

            DestronUnlockLevel = CsvDispose.StringToInt(GetValue(index++), 0);

            // Row 27 is stored as text, with no numeric parsing.
            GongGaoUrl = GetValue(index++);

            GatGold = CsvDispose.StringToInt(GetValue(index++), 0);

            GatEnergy = CsvDispose.StringToInt(GetValue(index++), 0);

            SpeedFxId = CsvDispose.StringToInt(GetValue(index++), 0);

            WheeMaxTurnAngle = CsvDispose.StringToInt(GetValue(index++), 0);

            HitDropSpeed = CsvDispose.StringToFloat(GetValue(index++), 0);

            AccelerateBL = CsvDispose.StringToFloat(GetValue(index++), 0);

            ReviveRmb = CsvDispose.StringToInt(GetValue(index++), 0);

            ReviveBillID = CsvDispose.StringToInt(GetValue(index++), 0);

            InitDiamond = CsvDispose.StringToInt(GetValue(index++), 0);

            InitCoin = CsvDispose.StringToInt(GetValue(index++), 0);

            CoinLen = CsvDispose.StringToFloat(GetValue(index++), 0);

            OverTakeBuff = CsvDispose.StringToInt(GetValue(index++), 0);

            HuoDongJason = GetValue(index++);

            // Rows 41 to 43 feed MissileData.Init, which adds each one to the player's truncated
            // target speed.
            MisMaxSpeed = CsvDispose.StringToInt(GetValue(index++), 0);

            MisAcSpeed = CsvDispose.StringToInt(GetValue(index++), 0);

            MisTurnSpeed = CsvDispose.StringToInt(GetValue(index++), 0);

            followSpeed = CsvDispose.StringToInt(GetValue(index++), 0);

            HorHitStartSpeed = CsvDispose.StringToFloat(GetValue(index++), 0);

            HorHitDrag = CsvDispose.StringToFloat(GetValue(index++), 0);

            BeHitSpeed = CsvDispose.StringToFloat(GetValue(index++), 0);

            // Rows 48, 49 and 50 are passed over without being read, so AfterFirstExchange comes
            // from row 51.
            index++;
            index++;
            index++;



            AfterFirstExchange = GetValue(index++);

            SpeedSection = GetValue(index++);

            HitStopTime = CsvDispose.StringToFloat(GetValue(index++), 0);

            TransformAudio = CsvDispose.StringToInt(GetValue(index++), 0);

            PointAudio = CsvDispose.StringToInt(GetValue(index++), 0);

            ZhiYinDis = CsvDispose.StringToFloat(GetValue(index++), 0);

            StartPropJson = GetValue(index++);

            CoinToDiamond = CsvDispose.StringToInt(GetValue(index++), 0);

            CarBirthSpeed = CsvDispose.StringToFloats(GetValue(index++), ',');

            NpcMinSpeed = CsvDispose.StringToFloat(GetValue(index++), 0);

            VipPopupContent = GetValue(index++);

            VipInstruction = GetValue(index++);

            VipLoginHint = GetValue(index++);

            IsYDJD = CsvDispose.StringToBool(GetValue(index++));

            // Rows 65 and 66 are passed over, so GiftPackPopupP reads row 67.
            index++;

            index++;

            GiftPackPopupP = CsvDispose.StringToFloat(GetValue(index++), 0);

            AiPaiContent = GetValue(index++);

            ChannelType = CsvDispose.StringToInt(GetValue(index++), 0);

            LanguageType = GetValue(index++);

            HorAngle = CsvDispose.StringToFloat(GetValue(index++), 0);

            DefaultCameraId = CsvDispose.StringToInt(GetValue(index++), 0);

            ChangeCameraId = CsvDispose.StringToInt(GetValue(index++), 0);

            RoadNum = CsvDispose.StringToInt(GetValue(index++), 0);

            NpcViewLen = CsvDispose.StringToFloat(GetValue(index++), 0);

            NpcMinLen = CsvDispose.StringToFloat(GetValue(index++), 0);

            BeeId = CsvDispose.StringToInt(GetValue(index++), 0);
        }
    }

    public delegate void voidHandle();
}
