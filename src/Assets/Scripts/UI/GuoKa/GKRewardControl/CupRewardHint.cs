/*
 * Shows a speech-bubble hint listing reward chests; Awake caches the transforms and the chest
 * pitch, then hides the hint by scaling it to zero. Pop scales it back in and places the bubble
 * above flowPos. It then centres one chest per reward id in a row above the bubble, using sprites
 * found through the Prop and Img tables, hides the unused chests and sizes the bubble to the row.
 */
using UnityEngine;
using System.Collections.Generic;

public class CupRewardHint : MonoBehaviour 
{
    public UISprite talkBack;

    private Transform hintTrans;

    private Transform backTrans;

    public UISprite[] chests;

    private Transform[] chestTrans;

    public int gap = 5;

    private static int chestWidth = 0;

    private bool isCached;

    public void Awake()
    {
        hintTrans = transform;
        backTrans = talkBack.transform;
        int length = chests.Length;
        chestTrans = new Transform[length];
        for (int i = 0; i < chests.Length; i++)
        {
            chestTrans[i] = chests[i].transform;    
        }
        // chestWidth is static, so the last instance to wake sets the pitch for all of them;
        // chests must hold at least one element.
        chestWidth = chests[0].width + gap;
        Stop();
    }

    public void Enable(bool visible)
    {
        gameObject.SetActive(visible);
    }

    public void Pop(List<int> datas,Vector3 flowPos)
    {
        hintTrans.localScale = Vector3.one;
        
        //flowPos是UILevel的坐标
        backTrans.localPosition = flowPos + Vector3.up * 17;

        Vector3 firstPos = backTrans.localPosition;
        firstPos.y += talkBack.height/2 + 27;

        int dataCount = datas.Count;
        bool hasCenter = dataCount % 2 == 0 ? false : true;
        // Unary minus binds before integer division. With chestWidth 50, three rewards give an
        // offset of -50 and chests at -50, 0 and 50; two rewards give -50 + 25 = -25, so the
        // chests sit at -25 and 25.
        float curChestOffset = -dataCount / 2 * chestWidth;
        if(!hasCenter)
            curChestOffset += chestWidth / 2;
        Vector3 chestPos = firstPos;
        int width = 0;
        bool isActive = false;
        
        for (int i = 0; i < chests.Length; i++)
        {
            isActive = i < dataCount;
            if (isActive)
            {
                //策划是表的id 技术使用img并没有使用表的id 
                int tableId = CsvTable<Prop>.GetRow(datas[i]).ImgID;
                string imgName = CsvTable<Img>.GetRow(tableId).Name;
                chests[i].spriteName = imgName;
                chestPos.x = firstPos.x + curChestOffset + i * chestWidth;
                chestTrans[i].localPosition = chestPos;
            }
            chests[i].gameObject.SetActive(isActive);
        }

        width = chestWidth * dataCount;
        talkBack.width = width;
    }

    public void Stop()
    {
        hintTrans.localScale = Vector3.zero;
    }
}
