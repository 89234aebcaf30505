/*
 * Row type for the sound table: name, asset path, volume and an integer play mode.
 */
using UnityEngine;
public class Audio : CsvRow
{
    public string Name { get; private set; }//音效名字
    public string AssetPath { get; private set; }
    public float Volume { get; private set; }
    public int PlayMode { get; private set; }       //播放模式： 0 单次不重复播放（如果正在播放，不会取消前一次播放并播放新播放，）
}
