/*
 * Launches transforms into a short arc. Each frame, CarFly moves its target upward by a speed that
 * changes by upacc per second, and forward along its heading turned by a random yaw within
 * eulerRange degrees. After lifeTime seconds it calls the finished callback and becomes free.
 * FlyEffect keeps a pool of CarFly objects, starting with preloadAmount and growing when all are
 * busy. CarFly reads its tuning through the static instance, so FlyEffect must have woken before
 * anything flies. The Space key also launches the cube object, and HideCube puts it back
 * afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CarFly {
    bool isEnable;
    Transform trans;
    Vector3 pos;

    Vector3 flyDirection;
    int rotateDir;
    float time;
    Action finished;

    float upSpeed = 10f;
    static float eulerRange = 60f, height = 2f;
    public bool isPlaying {
        get { return isEnable; }
    }

    public void Fly(Transform model, Action finished) {
        trans = model;
        flyDirection = GetFlyDirection(model);
        isEnable = true; this.finished = finished;
        upSpeed = FlyEffect.instance.upSpeed;
    }

    public void Update() {
        if (isEnable) {
            pos = trans.position;
            pos += Vector3.up * upSpeed * Time.deltaTime;
            // With upSpeed at 10 and upacc at -5, vertical speed reaches zero after 2 seconds,
            // which equals the default lifeTime.
            upSpeed += FlyEffect.instance.upacc * Time.deltaTime;
            // The forward step is a fixed amount per frame and is not multiplied by deltaTime.
            pos += flyDirection * FlyEffect.instance.flySpeed;
            trans.position = pos;
            time += Time.deltaTime;
            if (time >= FlyEffect.instance.lifeTime) {
                time = 0;
                // The callback runs before Stop, so this CarFly still counts as playing while the
                // callback runs.
                if (finished != null) { finished(); }
                Stop();
            }
        }
    }

    Vector3 GetFlyDirection(Transform car) {
        Quaternion src = car.rotation;
        Vector3 value = car.eulerAngles;
        // Offsets the current yaw by a random amount within plus or minus eulerRange degrees.
        value.y += UnityEngine.Random.Range(-eulerRange, eulerRange);
        rotateDir = value.y > 0 ? 1 : -1;
        return Quaternion.Euler(value) * Vector3.forward;
    }

    public void Stop() {
        isEnable = false;
        time = 0;
    }
}

class FlyEffect : MonoBehaviour {
    public static FlyEffect instance;
    public static int preloadAmount = 5;
    List<CarFly> flyes;
    public float upSpeed = 10f;
    public float upacc = -5f;
    public float flySpeed = 0.1f;
    public float rotateSpeed = 720f;
    public float lifeTime = 2f;
    public Transform cube;
    Vector3 pos;
    Quaternion rotation;

    void Awake() {
        instance = this;
        flyes = new List<CarFly>(preloadAmount);
        for (int i = 0; i < preloadAmount; i++) {
            flyes.Add(new CarFly());
        }
        pos = cube.position; rotation = cube.rotation;
        cube.gameObject.SetActive(false);
    }

    CarFly FindFree() {
        // Reuses the first CarFly that is not playing.
        CarFly free = flyes.Find(one => { return !one.isPlaying; });
        if (free == null) {
            free = new CarFly();
            flyes.Add(free);
        }
        return free;
    }

    public void Play(Transform model, Action died) {
        FindFree().Fly(model, died);
    }

    void Update() {
        for (int i = 0; i < flyes.Count; i++) {
            flyes[i].Update();
        }

        if (Input.GetKeyDown(KeyCode.Space) && !cube.gameObject.activeSelf) {
            cube.gameObject.SetActive(true);
            Play(cube, HideCube);
        }
    }

    void HideCube() {
        cube.gameObject.SetActive(false);
        cube.position = pos; cube.rotation = rotation;
    }
}
