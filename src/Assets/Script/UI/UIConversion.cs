/*
 * Drives a dialogue. A ConversionAnalysis started with "Conversion" supplies sentences. Talk shows
 * each one by focusing the left or right TalkChara according to side, hiding both for an empty or
 * aside speaker, and setting msg to the localized text. Start calls TalkNext to show the first
 * sentence.
 */
using UnityEngine;

public class UIConversion : MonoBehaviour {

    public UILabel msg;
    const string SideL = "L";
    const string SideR = "R";
    const string Aside = "Aside";
    ConversionAnalysis analysis;
    Sentence sentence;
    TalkChara say, lastSay;
    string lastSide, lastchara;

    public TalkChara left;
    public TalkChara right;
    public TalkWindow window;

	// Use this for initialization
    void Start() {
        analysis = new ConversionAnalysis();
        analysis.Begin("Conversion");
        TalkNext();
	}

    void TalkNext() {
        if (analysis.isEnd) { return; }
        analysis.SetNext(); Sentence talk = analysis.next;
        Talk(talk.img, talk.altas, talk.msg, talk.side);
    }

	// Update is called once per frame
	void Update () {
	}

    public void Talk(string character, string altas, string msg, string side) {
        if ((character == string.Empty) || (character.Trim() == Aside)) {
            left.Hide(); right.Hide();
            lastSay = null;
        } else {
            // Any side other than "L" selects the right character.
            say = side == SideL ? left : right;
            // The previous speaker loses focus only when the side changes.
            if ((lastSide != side) && (lastSay != null)) {
                lastSay.Focus(false);
            }
            say.Focus(true);
            say.Change(character, altas);
            // The speaker and the window pop only when Change reports a different character.
            if (say.isChanged) {
                say.Pop(); window.Pop();
            }
            lastSay = say;
        }
        lastSide = side;
        lastchara = character;
        this.msg.text = LanguageManager.Instance.GetText(msg);
    }
}
