/*
 * Reads a dialogue script from a Resources TextAsset and hands it out one line at a time. Begin
 * resets the cursor and splits the text into non-empty lines. Each SetNext call fills the shared
 * next Sentence from the current line and sets isEnd once the last line has been used.
 */
using UnityEngine;

public class ConversionAnalysis
{
	private string[] sentenses;

	private int progress = 0;

	public bool isEnd
	{
		get;
		private set;
	}

	public Sentence next;

	public ConversionAnalysis()
	{
		progress = 0;
	}

	public void Begin(string file)
	{
		progress = 0;
		isEnd = false;
		Load(file);
	}


	public void SetNext()
	{
		string nextSen = sentenses[progress];
		// Example: the line "a|b-c|d" splits into img a, altas b, side c and msg d, so each line
		// needs at least four pieces.
		string[] items = nextSen.Split(new char[] { '|', '-' });
		next.img = items[0];
		next.altas = items[1];
		next.side = items[2];
		next.msg = items[3];

		progress++;
		if (progress >= sentenses.Length)
		{
			isEnd = true;
		}
	}

	private void Load(string fileInResources)
	{
		TextAsset text = Resources.Load(fileInResources, typeof(TextAsset)) as TextAsset;
		string str = text.text;
		sentenses = str.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
	}
}
