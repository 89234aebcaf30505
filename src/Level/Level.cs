/// <summary>
/// Holds one level's chapter, names, track, thumbnail, faction, music and unlock lists; every
/// property has a private setter, so only code inside Level can assign them.
/// </summary>
public class Level : CsvRow {

    public int Chapter {
        get;
        private set;
    }

    public int ThumbnailID {
        get;
        private set;
    }

    public int TrackID {
        get;
        private set;
    }

    public string ChapterName {
        get;
        private set;
    }

    public string LevelName {
        get;
        private set;
    }

    public int Faction {
        get;
        private set;
    }

    /// <summary>
    /// Callers cannot replace these arrays, but they can still change their elements.
    /// </summary>
    public int[] UnlockCars {
        get;
        private set;
    }

    public int[] UnlockGirls {
        get;
        private set;
    }

    public int[] UnlockFuncs {
        get;
        private set;
    }

    public int Music {
        get;
        private set;
    }
}
