/*
 * Lays out five heart clones with frames from two templates and, each frame, shows as many hearts
 * as SaveData's chancePoint. PlayAnimation flies the rightmost shown heart to fallTarget, and
 * iTween then calls PlayParticle. PlayParticle bursts particles, spins and shrinks that heart, and
 * finally sends the stored method name to the stored object, so PlayAnimation must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Heart : MonoBehaviour {
    public GameObject animeFilter;
    public GameObject heartBase;
    public GameObject heartFrame;
    public GameObject fallTarget;

    public ParticleSystem heartParticle;
    public ParticleSystem heartLoopParticle;

    private List<GameObject> heartList = new List<GameObject>();

    private Vector3 pos;
    private GameObject heartFrameTemp;
    private GameObject targetObject;
    private string targetFunc;

    public AudioSource heartSound;

    void Awake() {
    }

	// Use this for initialization
	void Start () {
        for (int i = 0; i < 5; i++)
        {
            heartList.Add((GameObject)Instantiate(heartBase));
            heartFrameTemp = (GameObject)Instantiate(heartFrame);
            pos = heartBase.transform.localPosition;
            // Each clone shifts right by one template width: with scale x 0.5, the third clone (i
            // = 2) sits 1.0 from the template's x.
            pos.x += heartBase.transform.localScale.x * i;
            heartList[i].transform.parent = heartBase.transform.parent;
            heartList[i].transform.localScale = heartBase.transform.localScale;
            heartList[i].transform.localRotation = heartBase.transform.localRotation;
            heartList[i].transform.localPosition = pos;
            heartList[i].name = "heart_" + (i + 1);
            heartFrameTemp.transform.parent = heartBase.transform.parent;
            heartFrameTemp.transform.localScale = heartBase.transform.localScale;
            heartFrameTemp.transform.localRotation = heartBase.transform.localRotation;
            heartFrameTemp.transform.localPosition = pos;
            heartFrameTemp.name = "heart_frame_" + (i + 1);
            // Hearts beyond chancePoint start hidden, while frame clones are never hidden, so all
            // five slots keep a frame.
            if (SaveData.instance.data.chancePoint < i + 1 && heartList[i].activeSelf)
            {
                heartList[i].SetActive(false);
            }
        }
        // Templates are hidden only after cloning, since Instantiate copies their active state to
        // the clones.
        if (heartBase.activeSelf)
        {
            heartBase.SetActive(false);
        }
        if (heartFrame.activeSelf)
        {
            heartFrame.SetActive(false);
        }
	}

	// Update is called once per frame
    void Update () {
        for (int i = 0; i < 5; i++)
        {
            // Example: chancePoint 2 shows heart_1 and heart_2 and hides heart_3 to heart_5;
            // values of 5 or more show all five.
            if (SaveData.instance.data.chancePoint < i + 1)
            {
                if (heartList[i].activeSelf)
                {
                    heartList[i].SetActive(false);
                }
            }
            else
            {
                if (!heartList[i].activeSelf)
                {
                    heartList[i].SetActive(true);
                }
            }
        }
	}

    public void PlayAnimation(GameObject targetObjectData, string targetFuncData)
    {
        targetObject = targetObjectData;
        targetFunc = targetFuncData;
        if (!animeFilter.activeSelf)
        {
            animeFilter.SetActive(true);
        }
        // Index of the rightmost shown heart: chancePoint 3 picks heart_3 at index 2, a value
        // above 5 is clamped to index 4, and 0 or less leaves the filter on but plays nothing.
        int chancePoint = SaveData.instance.data.chancePoint - 1;
        if (chancePoint < 0)
        {
            return;
        }
        if (chancePoint >= heartList.Count - 1)
        {
            chancePoint = heartList.Count - 1;
        }
        heartLoopParticle.transform.localPosition = heartList[chancePoint].transform.localPosition;
        heartLoopParticle.transform.parent = heartList[chancePoint].transform;
        heartLoopParticle.Play();
        // When the 1.25 second flight ends, iTween calls PlayParticle on this object.
        iTween.MoveTo(heartList[chancePoint].gameObject, iTween.Hash(
            "x", fallTarget.transform.position.x, 
            "y", fallTarget.transform.position.y, 
            "time", 1.25f,
            "oncomplete", "PlayParticle",
            "oncompletetarget", gameObject,
            "easetype", iTween.EaseType.easeInOutCubic
        ));
        iTween.ScaleTo(heartList[chancePoint].gameObject, iTween.Hash(
            "x", heartList[chancePoint].transform.localScale.x * 2, 
            "y", heartList[chancePoint].transform.localScale.y * 2, 
            "z", heartList[chancePoint].transform.localScale.z * 2,
            "time", 1.25f,
            "easetype", iTween.EaseType.easeInCubic
        ));
    }

    public void PlayParticle()
    {
        // Recomputes the same index as PlayAnimation from current save data, so if chancePoint
        // changes between the two calls, a different heart is spun.
        int chancePoint = SaveData.instance.data.chancePoint - 1;
        if (chancePoint < 0)
        {
            return;
        }
        if (chancePoint >= heartList.Count - 1)
        {
            chancePoint = heartList.Count - 1;
        }
        StartParticle(chancePoint);
        if (!SaveData.instance.data.muteFlag)
        {
            heartSound.Play();
        }
        // Two full turns in 0.3 seconds, then iTween sends targetFunc to targetObject while the
        // 1.5 second shrink is still running.
        iTween.RotateTo(heartList[chancePoint].gameObject, iTween.Hash(
            "z", 720, 
            "time", 0.3f,
            "oncomplete", targetFunc,
            "oncompletetarget", targetObject
        ));
        iTween.ScaleTo(heartList[chancePoint].gameObject, iTween.Hash(
            "x", 0, 
            "y", 0, 
            "z", 0,
            "time", 1.5f
        ));
    }

    private void StartParticle(int index)
    {
        heartParticle.transform.localPosition = heartList[index].transform.localPosition;
        heartParticle.Play();
    }
}
