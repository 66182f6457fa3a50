/*
 * Runs the blender: a button toggles it, sliding the blender down before mixing and back up
 * afterwards. One mixing run starts three coroutines that share isActivated. One flips through the
 * blade sprites, one pushes every Thing left and right, and one shrinks, fades and destroys the
 * Things in batches timed in thirds of MixerTimeInSecond. When the batches end, a non-empty drink
 * reports a mixed mission action once, the other two coroutines are stopped, and the blender
 * slides back before isActivated clears. DestroySlice removes a fallen slice object from the
 * serialized sliceList groups and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Audio;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Game;
using Object = UnityEngine.Object;

namespace Zaldefen{namespace Mixer{
    public class MixerHandler:MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the instance that woke last; SliceHandler reaches DestroySlice through
        /// it.
        /// </summary>
        public static MixerHandler Instance;
        public RectTransform mixerTransform;
        public Image MixerImage;
        public List<Sprite> ListSpriteRenderers = new List<Sprite>();
        /// <summary>
        /// The timing unit of one run: each batch wait lasts a third of it, and the push interval
        /// is a twentieth of it.
        /// </summary>
        public float MixerTimeInSecond;
        [SerializeField] public List<SliceElement> sliceList = new List<SliceElement>();
        public Button mixerButton;
        public Sprite mixerStatical;
        public Sprite mixerPressed;
        /// <summary>
        /// The sprite and push coroutines use this as their loop condition. The button sets it, and
        /// the end of the final slide back clears it.
        /// </summary>
        public bool isActivated;
        


        
        
        
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            MixerImage.gameObject.SetActive(false);
            // Each press toggles the blender. Turning it on stops a slide back still running, slides
            // it down by its own height, then starts mixing. Turning it off stops every coroutine
            // and tween on it and slides it back.
            mixerButton.onClick.AddListener(() =>
            {
                isActivated = !isActivated;
                setSprite();
                if (isActivated)
                {
                    MixerImage.gameObject.SetActive(true);
                    // Kills a slide back that is still running, so two position tweens do not
                    // fight over the transform.
                    mixerTransform.DOKill();
                    Audio.SoundController.Play("bOn", false);
                    Audio.SoundController.Stop("blender");
                    Audio.SoundController.Stop("bOff");
                    // The blender moves down by its own rect height, and mixing starts only when
                    // that slide ends.
                    mixerTransform.DOLocalMoveY(-mixerTransform.rect.height, 0.6f).OnComplete(() =>
                    {
                        StartMix();
                    });
                }
                else
                {
                    // Stops all three coroutines, the destroy sequence included, so Things caught
                    // mid-batch keep their shrink tweens but are not destroyed.
                    StopAllCoroutines();
                    mixerTransform.DOKill();
                    Audio.SoundController.Play("bOff", false);
                    Audio.SoundController.Stop("blender");
                    Audio.SoundController.Stop("bOn");
                    mixerTransform.DOLocalMoveY(0, 0.4f).OnComplete(() =>
                    {
                        MixerImage.gameObject.SetActive(false);
                    });
                }
            });
        }

        private void StartMix()
        {
            coroImg = StartCoroutine(coroRotateMixerHead());
            StartCoroutine(coroDestroyThings());
            coroPow = StartCoroutine(coroPower());
        }
        
        public Coroutine coroImg;
        public Coroutine coroPow;
        /// <summary>
        /// Kept between runs, so the blade animation resumes from the sprite where it stopped.
        /// </summary>
        private int spIndex = 0;
        private IEnumerator coroRotateMixerHead()
        {
            while (isActivated)
            {
                MixerImage.sprite = ListSpriteRenderers[spIndex];
                spIndex++;
                if (spIndex >= ListSpriteRenderers.Count)
                {
                    spIndex = 0;
                }
                // Swaps sprites about 50 times a second for as long as isActivated stays true.
                yield return new WaitForSeconds(0.02f);
            }
        }

        private IEnumerator coroDestroyThings()
        {
            SoundController.Play("blender", true);
            // With MixerTimeInSecond 3, every wait lasts 1 second. The first batch takes at most 3
            // Things, the second the next 4, and the third all the rest.
            yield return new WaitForSeconds(MixerTimeInSecond / 3);
            // A single snapshot of the Things present at this moment, so Things spawned later are
            // not touched by this run. The null checks skip entries that Unity destroyed during
            // the waits.
            List<Thing> aTempList = FindObjectsOfType<Thing>().ToList();
            var indexMax = aTempList.Count;
            for (int j = 0; j < (indexMax<3 ? indexMax : 3); j++)
            {
                if (aTempList[j] == null)
                {
                    continue;
                }
                if (aTempList[j].isTubule)
                {
                    continue;
                }
                // Tubules are left unshrunk and unfaded.
                aTempList[j].transform.DOScale(0.4f, MixerTimeInSecond / 3);
                var sr = aTempList[j].GetComponent<SpriteRenderer>();
                DOTween.To(() => sr.color, x => sr.color = x, new Color(1, 1, 1, 0.3f), MixerTimeInSecond / 3).SetTarget(sr);
            }
            yield return new WaitForSeconds(MixerTimeInSecond / 3);
            for (int i = 0; i < (indexMax < 3 ? indexMax : 3); i++)
            {
                if (aTempList[i] == null)
                {
                    continue;
                }
                aTempList[i].MixerDestroy();
            }
            
            
            
            if (indexMax>3)
            {
                for (int j = 3; j < (indexMax<7 ? indexMax : 7); j++)
                {
                    if (aTempList[j] == null)
                    {
                        continue;
                    }
                    if (aTempList[j].isTubule)
                    {
                        continue;
                    }
                    aTempList[j].transform.DOScale(0.4f, MixerTimeInSecond / 3);
                    var sr = aTempList[j].GetComponent<SpriteRenderer>();
                    DOTween.To(() => sr.color, x => sr.color = x, new Color(1, 1, 1, 0.3f), MixerTimeInSecond / 3).SetTarget(sr);
                }
            }
            // This wait runs even with 3 Things or fewer, so the whole sequence lasts at least
            // MixerTimeInSecond. With more than 7 Things it lasts five thirds of it.
            yield return new WaitForSeconds(MixerTimeInSecond / 3);
            if (indexMax>3)
            {
                for (int i = 3; i < (indexMax < 7 ? indexMax : 7); i++)
                {
                    if (aTempList[i] == null)
                    {
                        continue;
                    }
                    aTempList[i].MixerDestroy();
                }
                
                if (indexMax>7)
                {
                    for (int j = 7; j < indexMax; j++)
                    {
                        if (aTempList[j] == null)
                        {
                            continue;
                        }
                        if (aTempList[j].isTubule)
                        {
                            continue;
                        }
                        aTempList[j].transform.DOScale(0.4f, MixerTimeInSecond / 3);
                        var sr = aTempList[j].GetComponent<SpriteRenderer>();
                        DOTween.To(() => sr.color, x => sr.color = x, new Color(1, 1, 1, 0.3f), MixerTimeInSecond / 3).SetTarget(sr);
                    }
                    yield return new WaitForSeconds(MixerTimeInSecond / 3);
                }
            }
            if (indexMax>7)
            {
                for (int j = 7; j < indexMax; j++)
                {
                    if (aTempList[j] == null)
                    {
                        continue;
                    }
                    aTempList[j].MixerDestroy();
                }
                yield return new WaitForSeconds(MixerTimeInSecond / 3);
            }
            
            
            
            
            
            
            mixerTransform.DOKill();
            Drink d = FindObjectOfType<Drink>();
            // An empty drink reports nothing. isActivateActionMixer keeps one drink from reporting
            // the mixed action again while the flag stays set.
            if (!d.isEmpty)
            {
                if (!d.isActivateActionMixer)
                {
                    d.isActivateActionMixer = true;
                    Missions.MainMissionsHandler.instance.OnMainAction(MissionType.mixed); 
                }
            }
            // The sprite and push loops would otherwise keep running until isActivated clears at
            // the end of the slide, so they are stopped here.
            if (coroImg!=null)
            {
                StopCoroutine(coroImg);
            }

            if (coroPow!=null)
            {
                StopCoroutine(coroPow);
            }
            SoundController.Play("bOff", false);
            SoundController.Stop("blender");
            SoundController.Stop("bOn");
            mixerTransform.DOLocalMoveY(0, 0.4f).OnComplete(() =>
            {
                // isActivated clears only after the slide back, so the button sprite changes when
                // the blender is back in place.
                isActivated = false; 
                setSprite();
            });
        }
        
        /// <summary>
        /// Finds the group that contains the object. An object in no group is left alone and not
        /// destroyed, and a group is removed once its last object is gone.
        /// </summary>
        public void DestroySlice(GameObject sliceDestroyer)
        {
            SliceElement element = sliceList.FirstOrDefault(t => t.listObj.Contains(sliceDestroyer));
            if (element == null)
            {
                return;
            }
            element.listObj.Remove(sliceDestroyer);
            Destroy(sliceDestroyer);
            if (element.listObj.Count<1)
            {
                sliceList.Remove(element);
            }
        }

        /// <summary>
        /// Every MixerTimeInSecond/20 seconds (0.15 with 3), pushes each Thing's Rigidbody2D with
        /// 4000 sideways and 800 upward, switching the sideways direction on every push.
        /// </summary>
        private IEnumerator coroPower()
        {
            bool isRight = true;
            while (isActivated)
            {
                foreach (Thing thing in FindObjectsOfType<Thing>())
                {
                    thing.GetComponent<Rigidbody2D>().AddForce(new Vector2(isRight ? 4000 : -4000,800));
                }
                isRight = !isRight;
                yield return new WaitForSeconds(MixerTimeInSecond/20);
            }
        }

        private void setSprite()
        {
            mixerButton.GetComponent<Image>().sprite = isActivated ? mixerPressed : mixerStatical;
        }
    }
    [System.Serializable]
    public class SliceElement
    {
        public List<GameObject> listObj = new List<GameObject>();
    }
}}
