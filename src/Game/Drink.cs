/*
 * Simulates liquid in a container that tilts to follow the device accelerometer, and drives
 * filling, draining, sounds and scoring from that liquid level. Start builds the sound sources and
 * a ring of four corner points around the camera view, then starts the first fill. Each
 * FixedUpdate rotates the object and turns the fill fraction relativeSpace into a waterline
 * height. Each Update advances filling and draining from that fraction and from bandwidth, which
 * UpdateLiquid leaves behind. When the container is empty, one score and event round runs, and a
 * shake refills it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;
using UniRx;
using Zaldefen.UI.Popup;

namespace Game
{
public class Drink : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; raised by one each time an emptied drink is scored in Filling.
    /// </summary>
    internal static readonly IntReactiveProperty drinkCount = new IntReactiveProperty(0);

    /// <summary>
    /// Node in a four-corner ring; InitCorners links left to the previous index and right to the
    /// next, wrapping, so points[0].left is points[3].
    /// </summary>
    public class CornerPoint
    {
        public readonly Transform point;

        public CornerPoint left;
        public CornerPoint right;

        public CornerPoint(Transform point)
        {
            this.point = point;
        }
    }

    /// <summary>
    /// CheckThings spawns from prefab into thing only while thing is null, so a destroyed spawn is
    /// replaced on the next fill.
    /// </summary>
    [Serializable]
    public class Things
    {
        [UsedImplicitly] public GameObject prefab;
        [HideInInspector] public GameObject thing;
    }

    private SpriteRenderer lsr;
    private SpriteRenderer wlsr;

    public Transform LeftBordToCreate;
    public Transform RightBordToCreate;

    public Transform waterline;
    public Camera cam;

    [SerializeField]
    Transform pointLeftBottom, pointRightBottom, pointRightTop, pointLeftTop;

    CornerPoint[] points; //0-bottomLeft, 1-bottomRight, 2-topRight, 3-topLeft

    /// <summary>
    /// Set once in InitCorners; maxSpace is the rectangle's area, so volume is measured in area
    /// units.
    /// </summary>
    float width, height, maxSpace;
    float space;

    /// <summary>
    /// Fill fraction; FixedUpdate turns it into space = relativeSpace * maxSpace.
    /// </summary>
    [Range(0f, 1f)] public float relativeSpace;

    bool isFilling;
    /// <summary>
    /// bandwidth is written by UpdateLiquid and read by Filling to scale the outflow.
    /// </summary>
    float fillRate, bandwidth, outflowRate;

    public bool isEmpty;

    public AudioClip inSound;
    AudioSource inAudioSource;

    public AudioClip outSound;
    AudioSource outAudioSource;

    AudioSource shakeAudioSource;

    public AudioClip bubblesSound, shakeSound, thingsSound;

    public Things[] things;
    float timer;

    public bool addedScores;

    void Awake()
    {
        lsr = GetComponent<SpriteRenderer>();
        wlsr = waterline.GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        InitSounds();
        InitCorners();

        // Filling adds deltaTime * fillRate each frame, so the fraction rises 0.8 over the clip's
        // length; a 2 s clip gives 0.4 per second.
        fillRate = 0.8f / inSound.length;
        outflowRate = 0.5f;
        relativeSpace = 0f;

        space = relativeSpace * maxSpace;

        isFilling = false;
        isEmpty = false;

        Fill();

        // Squared because UpdateShaking compares it with sqrMagnitude; 2.0 becomes 4.0, and Start
        // runs once, so it is squared once.
        shakeDetectionThreshold *= shakeDetectionThreshold;
    }

    void Update()
    {
        UpdateShaking();
        Filling();
    }

    void FixedUpdate()
    {
        // Recomputed before UpdateLiquid so the waterline uses this frame's fraction.
        space = relativeSpace * maxSpace;

        UpdateAcceleration();

        UpdateLiquid();
    }

    public static bool upside => Input.acceleration.y < -0.5f;

    float angleVelocity;

    float lowPassKernelWidthInSeconds = 1.0f;
    [UsedImplicitly] float lowPassFilterFactor;
    [UsedImplicitlyAttribute] Vector3 lowPassValue = Vector3.zero;
    Vector3 acceleration;
    Vector3 deltaAcceleration;
    float shakeDetectionThreshold = 2.0f;
    bool isShaked;

    /// <summary>
    /// Rotates the object so its down axis follows the accelerometer's x/y direction.
    /// </summary>
    void UpdateAcceleration()
    {
        var dir = new Vector2(Input.acceleration.x, Input.acceleration.y).normalized;

        // Unsigned angle from straight down, signed by -x; dir (-1, 0) gives 90 * Sign(1) = +90.
        var angle = Vector2.Angle(Vector2.down, dir) * Mathf.Sign(-dir.x);

        // Eases from the current z angle over about 0.1 s, stepped by fixedDeltaTime because this
        // runs in FixedUpdate.
        angle = Mathf.SmoothDampAngle(transform.rotation.eulerAngles.z, angle, ref this.angleVelocity, 0.1f,
            Mathf.Infinity,
            Time.fixedDeltaTime);

        transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);
    }

    /// <summary>
    /// Shake is the part of the reading that differs from the low-passed value, counted only while
    /// upside holds.
    /// </summary>
    void UpdateShaking()
    {
        acceleration = Input.acceleration;

        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);

        deltaAcceleration = acceleration - lowPassValue;

        isShaked = deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold && upside;

        // Not played for a glass at 30% or less.
        if(isShaked && !shakeAudioSource.isPlaying && relativeSpace > 0.3f)
            shakeAudioSource.Play();
    }

    /// <summary>
    /// Orders the corners for the volume split: pointSeq[0] is the lowest corner (ties keep the
    /// lower index), [1] its lower neighbour, [2] its higher neighbour and [3] the opposite corner,
    /// reached through the ring links.
    /// </summary>
    void UpdateLiquid()
    {
        int minID = 0;

        for(int i = 0; i < 4; i++)
        {
            if(points[i].point.position.y < points[minID].point.position.y)
                minID = i;
        }

        Vector3[] pointSeq = new Vector3[4];
        pointSeq[0] = points[minID].point.position;

        if(points[minID].left.point.position.y < points[minID].right.point.position.y)
        {
            pointSeq[1] = points[minID].left.point.position;
            pointSeq[2] = points[minID].right.point.position;
            pointSeq[3] = points[minID].right.right.point.position;
        }
        else
        {
            pointSeq[1] = points[minID].right.point.position;
            pointSeq[2] = points[minID].left.point.position;
            pointSeq[3] = points[minID].left.left.point.position;
        }

        UpdateLiquid(pointSeq);

        // Renderers are turned on only after a waterline position has been set.
        if(!lsr.enabled) lsr.enabled = true;
        if(!wlsr.enabled) wlsr.enabled = true;
    }

    /// <summary>
    /// Cuts the tilted rectangle into three horizontal bands: a bottom triangle up to pointSeq[1]'s
    /// height (area val1 = h1 * kb / 2), a middle band of height h2 (area val2 = h2 * kb), and a
    /// top triangle of area val1. cb is the point on edge 0→2 level with pointSeq[1], so kb is the
    /// liquid's width at that height.
    /// </summary>
    void UpdateLiquid(IList<Vector3> pointSeq)
    {
        var center = Vector3.Lerp(pointSeq[0], pointSeq[3], 0.5f);
        float h1 = Mathf.Abs((pointSeq[1] - pointSeq[0]).y);
        float h2 = Mathf.Abs((pointSeq[2] - pointSeq[0]).y) - h1;
        var cb = Vector3.Lerp(pointSeq[0], pointSeq[2], h1 / (h1 + h2));
        float kb = Mathf.Abs((pointSeq[1] - cb).x);
        float val1 = h1 * kb * 0.5f, val2 = h2 * kb;
        if(space < val1)
        {
            // Triangle area grows with height squared, so height = sqrt(space / val1) * h1; a
            // quarter of val1 gives h1 / 2.
            float relSpacePart = space / val1;
            float height = Mathf.Sqrt(relSpacePart) * h1;
            var wlPosition = new Vector3(center.x, pointSeq[0].y + height, center.z);
            waterline.position = wlPosition;
        }
        else if(space < val2 + val1)
        {
            // Width is constant in the middle band, so height is linear; space = val1 + val2 / 2
            // gives h1 + h2 / 2.
            float spacePart = space - val1;
            float relSpacePart = spacePart / val2;
            float height = relSpacePart * h2 + h1;
            var wlPosition = new Vector3(center.x, pointSeq[0].y + height, center.z);
            waterline.position = wlPosition;
        }
        else
        {
            // The empty volume forms an inverted top triangle, so the height is measured down from
            // the top, h1 + h1 + h2.
            float spacePart = maxSpace - space;
            float relSpacePart = spacePart / val1;
            float height = h1 + h1 + h2 - Mathf.Sqrt(relSpacePart) * h1;
            var wlPosition = new Vector3(center.x, pointSeq[0].y + height, center.z);
            waterline.position = wlPosition;
        }

        // Keeps the waterline level while its parent rotates.
        waterline.rotation = Quaternion.identity;

        // Share of the points[2]–points[3] edge below the waterline: 0 below both corners, 1 above
        // both, otherwise interpolated; corner heights 0 and 2 with the waterline at 0.5 give
        // 0.25.
        bandwidth = waterline.position.y <= points[2].point.position.y ? waterline.position.y <= points[3].point.position.y ? 0 : (waterline.position.y - points[3].point.position.y)/ (points[2].point.position.y - points[3].point.position.y) : waterline.position.y <= points[3].point.position.y ? (waterline.position.y - points[2].point.position.y) / (points[3].point.position.y - points[2].point.position.y) : 1f;
    }

    /// <summary>
    /// Ignored while a fill runs; the timer is the clip length rounded up to whole seconds, and
    /// missing things are respawned.
    /// </summary>
    void Fill()
    {
        if(isFilling) return;

        isFilling = true;
        timer = Mathf.Ceil(inAudioSource.clip.length);
        inAudioSource.Play();
        inAudioSource.time = 0f;

        CheckThings();
    }

    public static event Action<MissionType> onAction;

    /// <summary>
    /// Mirrors the static shake object's active state; Filling needs shake assigned before it runs.
    /// </summary>
    bool uiIsShaked
    {
        get { return shake.activeSelf; }
        set { shake.SetActive(value); }
    }

    public static GameObject shake;

    void Filling()
    {
        if(isFilling)
        {
            // A fill ends when its timer runs out or the glass passes 80%.
            if(timer < 0f || relativeSpace > 0.8f)
            {
                inAudioSource.Stop();
                isFilling = false;

                if(bubblesSound != null && !shakeAudioSource.isPlaying && relativeSpace > 0.4f) shakeAudioSource.Play();
            }
            else
            {
                timer -= Time.deltaTime;
                relativeSpace += Time.deltaTime * fillRate;

                if(bubblesSound != null)
                    if(!inAudioSource.isPlaying && !shakeAudioSource.isPlaying && relativeSpace > 0.4f)
                        shakeAudioSource.Play();
            }

            isEmpty = false;
        }
        else if(relativeSpace < 0.05f && !isEmpty)
            isEmpty = true;

        // Drains at (bandwidth * 0.8 + 0.2) * 0.5 per second: 0.5 at bandwidth 1, 0.14 at 0.1, and
        // stops at 0.
        if(bandwidth > 0 && space > 0)
        {
            relativeSpace -= (bandwidth * 0.8f + 0.2f) * outflowRate * Time.deltaTime;
            if(relativeSpace < 0f) relativeSpace = 0f;

            if(!outAudioSource.isPlaying) outAudioSource.Play();
        }
        else if(outAudioSource.isPlaying)
            outAudioSource.Pause();

        if(isEmpty && !uiIsShaked)
            uiIsShaked = true;
        if(!isEmpty && uiIsShaked)
            uiIsShaked = false;

        if(isEmpty)
        {
            isActivateActionMixer = false;

            // addedScores keeps this to once per emptying; 1 point if a Thing was seen during this
            // drink, otherwise 3.
            if(!addedScores)
            {
                Global.Scores += isC_thing ? 1 : 3;
                onAction?.Invoke(MissionType.drinked);
                drinkCount.Value++;

                addedScores = true;
            }

            isC_thing = false;

            // Shaking an empty glass reports the shake and starts a new fill.
            if(isShaked)
            {
                onAction?.Invoke(MissionType.shaked);
                Fill();
            }
        }
        else
        {
            // Looks up objects tagged "Thing" each frame until one is found; Thing sets that tag
            // in its Start.
            if(!isC_thing && !isEmpty)
            {
                var objs = GameObject.FindGameObjectsWithTag("Thing");
                if(objs.Length > 0)
                    isC_thing = true;
            }

            // Re-armed while not empty so the next emptying scores again.
            addedScores = false;
        }
    }

    bool isC_thing;

    /// <summary>
    /// Three separate sources so the fill, looping outflow and shake or bubbles sounds can overlap;
    /// the shake source falls back to bubblesSound.
    /// </summary>
    void InitSounds()
    {
        inAudioSource = gameObject.AddComponent<AudioSource>();
        inAudioSource.playOnAwake = false;
        inAudioSource.clip = inSound;

        outAudioSource = gameObject.AddComponent<AudioSource>();
        outAudioSource.playOnAwake = false;
        outAudioSource.loop = true;
        outAudioSource.clip = outSound;

        shakeAudioSource = gameObject.AddComponent<AudioSource>();
        shakeAudioSource.playOnAwake = false;
        shakeAudioSource.clip = shakeSound != null ? shakeSound : bubblesSound;
    }

    /// <summary>
    /// Matches the local camera to the main camera and puts the corners 0.6 units outside its view;
    /// size 5, aspect 0.5 and camera y 0 give x = ±3.1 and y = ±5.6.
    /// </summary>
    void InitCorners()
    {
        cam.orthographicSize = Camera.main.orthographicSize;
        cam.transform.localPosition = new Vector3(0f, Camera.main.transform.position.y, cam.transform.localPosition.z);

        pointLeftBottom.position = new Vector3(-cam.orthographicSize * cam.aspect - 0.6f, cam.transform.position.y - cam.orthographicSize - 0.6f, waterline.position.z);

        pointRightBottom.position = new Vector3(-pointLeftBottom.position.x, pointLeftBottom.position.y, pointLeftBottom.position.z);

        pointRightTop.position = new Vector3(pointRightBottom.position.x, cam.transform.position.y + cam.orthographicSize + 0.6f, pointRightBottom.position.z);

        pointLeftTop.position = new Vector3(-pointRightTop.position.x, pointRightTop.position.y, pointRightTop.position.z);

        points = new CornerPoint[4];
        points[0] = new CornerPoint(pointLeftBottom);
        points[1] = new CornerPoint(pointRightBottom);
        points[2] = new CornerPoint(pointRightTop);
        points[3] = new CornerPoint(pointLeftTop);

        // Ring order is bottom-left, bottom-right, top-right, top-left, which UpdateLiquid relies
        // on for its neighbour and opposite-corner lookups.
        for(int i = 0; i < 4; i++)
        {
            points[i].left = i == 0 ? points[3] : points[i - 1];
            points[i].right = i == 3 ? points[0] : points[i + 1];
        }

        width = Vector3.Distance(pointLeftBottom.position, pointRightBottom.position);
        height = Vector3.Distance(pointLeftBottom.position, pointLeftTop.position);

        maxSpace = width * height;
    }

    /// <summary>
    /// Instantiates each missing thing at its prefab's pose; thingsSound plays once if anything was
    /// spawned.
    /// </summary>
    void CheckThings()
    {
        var instObj = things.Where(thing => thing.thing == null);
        bool f = false;

        foreach(var thing in instObj)
        {
            thing.thing = Instantiate(thing.prefab, thing.prefab.transform.position, thing.prefab.transform.rotation);
            thing.thing.SetActive(true);
            f = true;
        }

        if(f && thingsSound != null)
            inAudioSource.PlayOneShot(thingsSound);
    }

    public bool isActivateActionMixer;
}
}
