using UnityEngine;
public class Story : CsvRow
{
    public string StoryPath { get; private set; }
}
