/// <summary>
/// Declarations for story sequences: an animation-end callback, cutscene actor and animation kinds,
/// dialogue styles, how dialogue ends, and structs for a choice option and a sentence line.
/// </summary>
public delegate void AnimEndHandle();

public enum CgType{
	normal = 0,
	Npc = 1,
	Role =2,
}

public enum CgAnimType {
	transform = 0,		// 车辆变形
	run = 1,			// 转弯
	transform_car = 2,	// 车子变形
	normal = 3,			// 剧情动画
    hit=4,//碰撞
    jump=5,
    die=6,
    fire_1=7,
    fire_2=8,
    lie=9,
    bee_fire = 10,
}

public enum Dialogue {
	Aside = 0,
	Monologue = 1,
	Options = 2,
	Ohter_AngelTalk = 3,
}

public enum EndDialogueType {
	Touch = 0,
	Auto = 1,
}

public struct OptionData
{
	public int choice;
	public string content;
}

public struct Sentence
{
	public string msg;
	public string img;
	public string altas;
	public string side;
}
