/*
 * Draws race progress on a bar. DistanceToPx turns distances into x positions along the bar's
 * width. OnLoad places checkpoint markers above the bar, and each OnUpdate call moves the player
 * and NPC markers. Marker objects are created under the bar when first needed and kept in lists,
 * then repositioned and reactivated on later loads instead of being created again. isLoaded is
 * static, so OnHide on any instance stops every instance's updates until the next OnLoad.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaceProgress : MonoBehaviour{
    public UISprite bar;
    public Transform player;
    public GameObject cpPrefab, npcPrefab;

    GameObject parent;
    int barWidth;
    protected float max;
    List<Transform> npcs, cps;
    bool isCached, isNpcReady;
    static bool isLoaded = false;

	public void OnLoad(float max, List<float> checkPoints) {
        if (!isCached) {
            // Bar size and the lists are cached once; later OnLoad calls only reset max and the
            // markers.
            barWidth = bar.width;
            parent = bar.gameObject;
            npcs = new List<Transform>(3);
            cps = new List<Transform>();
            isCached = true;
        }
        this.max = max;
        if (checkPoints != null && checkPoints.Count > 0) {
            // Checkpoint markers sit two pixels above the bar's height, while NPC and player
            // markers sit at the bar's height.
            int height = bar.height + 2;
            for (int i = 0; i < checkPoints.Count; i++) {
                float x = DistanceToPx(checkPoints[i]);
                Vector3 pos = new Vector3(x, height, 0);
                if (i >= cps.Count) {
                    GameObject tile = NGUITools.AddChild(parent, cpPrefab);
                    Transform tileTrans = tile.transform;
                    tileTrans.localPosition = pos;
                    cps.Add(tileTrans);
                } else {
                    cps[i].localPosition = pos;
                    cps[i].gameObject.SetActive(true);
                }
            }
        }
        parent.SetActive(true);
        isLoaded = true;
	}

    public void OnUpdate(float playerProgress, List<float> npcProgresses) {
        if (!isLoaded) { return; }
        if (npcProgresses != null) {
            if (!isNpcReady) {
                isNpcReady = true;
                // The first non-null list builds the NPC markers; later calls index npcs by the
                // list, so it needs at least as many entries as the list.
                Generate(npcProgresses, npcPrefab, npcs, bar.height);
            } else {
                for (int i = 0; i < npcProgresses.Count; i++) {
                    float npcX = DistanceToPx(npcProgresses[i]);
                    npcs[i].localPosition = new Vector3(npcX, bar.height);
                }
            }
        }

        float x = DistanceToPx(playerProgress);
        player.localPosition = new Vector3(x, bar.height);
    }

    public void OnHide() {
        isNpcReady = false;
        isLoaded = false;
        if (cps != null) {
            for (int i = 0; i < cps.Count; i++) {
                cps[i].gameObject.SetActive(false);
            }
        }
        if (parent != null) {
            parent.SetActive(false);
        }
    }

    void Generate(List<float> points, GameObject prefab, List<Transform> temps, float height) {
        int amount = points.Count; float x;
        for (int i = 0; i < amount; i++) {
            x = DistanceToPx(points[i]);
            Vector3 pos = new Vector3(x, height);
            if (i >= temps.Count) {
                Add(prefab, pos, temps);
            } else {
                temps[i].localPosition = pos;
                temps[i].gameObject.SetActive(true);
            }
        }
        for (int i = amount; i < npcs.Count; i++) {
            temps[i].gameObject.SetActive(false);
        }
    }

    void Add(GameObject prefab, Vector3 inPos, List<Transform> toTemps) {
        GameObject go = NGUITools.AddChild(parent, prefab);
        Transform trans = go.transform;
        trans.localPosition = inPos;
        toTemps.Add(trans);
    }

    protected float DistanceToPx(float value) {
        float interpolation = value / max;
        interpolation = Mathf.Clamp01(interpolation);
        // The ratio is clamped to 0..1: a max of 1000 and a value of 250 give a quarter of
        // barWidth, and values beyond max stay at the bar's end.
        return interpolation * barWidth;
    }
}
