public enum TopType
{
    /// <summary>
    /// Main is 0, so an unset field means the main screen.
    /// </summary>
    Main=0,//主界面
    Other=1,//其它界面
}
