/*
 * Runs one-time global setup on the first Awake in the process, then loads each manager prefab
 * from Resources asynchronously, skipping any manager whose static instance already exists.
 */
using System.Collections;

using UnityEngine;

public class AsyncPrefabs : MonoBehaviour
{
    /// <summary>
    /// The flag is static, so it stays set when later scenes create another AsyncPrefabs, and their
    /// setup is skipped.
    /// </summary>
    static bool instantiated;

    void Awake()
    {
        if (instantiated)
            return;

        instantiated = true;
        
        DG.Tweening.DOTween.Init();
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // This is assigned before the managers are instantiated, since they appear only after
        // their async loads finish in later frames.
        Localizations.Localization.LocalizationDict = Global.LocalizationDict;
        
        if (!BonusGames.Puzzle.PuzzleSlicer.Instance)
            StartCoroutine(AsyncInstantiate<BonusGames.Puzzle.PuzzleSlicer>("PuzzleSlicer"));
        if (!Zaldefen.Fruits.instance) StartCoroutine(AsyncInstantiate<Zaldefen.Fruits>("Fruits"));
        if (!Zaldefen.Missions.MainMissionsHandler.instance) StartCoroutine(AsyncInstantiate<Zaldefen.Missions.MainMissionsHandler>("MissionHandler"));
        if (!Ads.AdmobController.instance) StartCoroutine(AsyncInstantiate<Ads.AdmobController>("Admob")); 
        if (!Zaldefen.UI.Popup.Offers.instance) StartCoroutine(AsyncInstantiate<Zaldefen.UI.Popup.Offers>("AdPopupCanvas"));
        if (!Audio.SoundController.instance) StartCoroutine(AsyncInstantiate<Audio.SoundController>("SoundController"));
        if (!Ads.UnityAd.instance) StartCoroutine(AsyncInstantiate<Ads.UnityAd>("UnityAds"));
    }

    static IEnumerator AsyncInstantiate<T>(string path) where T : Component
    {
        ResourceRequest rr = Resources.LoadAsync<T>(path);
        // Polls once per frame until the load completes.
        while (!rr.isDone)
        {
            yield return null;
        }

        // Instantiating the loaded component clones its whole GameObject.
        Instantiate((T)rr.asset);
    }
}
