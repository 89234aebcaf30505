/*
 * Spawns props near the player. propData is split on ';' into entries, and each entry is split on
 * ':' into ints. On entry, each entry is placed relative to the player's position. The action
 * finishes whether or not a player exists.
 */
using System.Xml;
using System.Collections.Generic;

public class ActCreateProp : ActionBase
{
    public List<int[]> propList;
    public float flashTime;
    public float flashMax;
    public float flashSpeed;

    public ActCreateProp(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
        this.propList = new List<int[]>();
        this.flashTime = XMLManager.GetFloat(pNode, "flashTime", 0);
        this.flashMax = XMLManager.GetFloat(pNode, "flashMax", 1);
        this.flashSpeed = XMLManager.GetFloat(pNode, "flashSpeed", 1);
        string jsonString = XMLManager.GetStr(pNode, "propData", string.Empty);
        string[] jsonStrArray = jsonString.Split(';');
        for (int i = 0; i < jsonStrArray.Length; i++)
        {
            propList.Add(CsvDispose.StringToInts(jsonStrArray[i], ':'));
        }
    }

    public override void EntryAction()
    {
        if (PlayerManager.GetPlayer() != null)
        {
            float xPos = PlayerManager.GetPlayer().GetPosition();
            int forward = (int)PlayerManager.GetPlayer().GetHorLen();
            foreach (int[] data in propList)
            {
                // data[1] is added to the player's x truncated to int. With propData "3:5;4:-2"
                // and player x 10.7, BirthOneProp gets (3, 15) and (4, 8), both with the player's
                // facing.
                PBManager.BirthOneProp(data[0], data[1] + (int)xPos, forward, this);
            }
        }
        FinishAction();
    }
}
