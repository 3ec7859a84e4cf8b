/*
 * Runs the part-finding level. Start picks a pit set, loads the current dino's prefab, and
 * scatters its bone sprites, plus wrong parts after the first dino, into random pits with the
 * images hidden. It then announces readiness through onComplete. The static Fly, routed through
 * the last instance to wake, moves a found item into the bag and counts it. The final screen
 * appears when every placed item is found.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


public class Kopay : VScene
{
    public delegate void EmptyDelegate();
    public static event EmptyDelegate onComplete;

    private const string DINOS_RESORCES_PATH = "Dinos/";
    /// <summary>
    /// The first dino uses exactly its first four bone sprites.
    /// </summary>
    private const int firstLevelPitsCount = 4; 
    private const float ZOOM = 1.25f;
    public Text BoneDowncounterText;
    public GameObject Pits;
    public GameObject FirstLevelPits;
    
    public RectTransform Bag;
    List<Pit> pits;

    /// <summary>
    /// Set in Awake so the static Fly reaches the live scene.
    /// </summary>
    private static Kopay instance;
    private int pitCount;
    private int totalBones;
    private RectTransform rt;
    private int sibling;
    private Vector2 size;
    private int findCount;

    public GameObject final;
    public GameObject pause;

    protected override void Awake()
    {
        base.Awake();
        DG.Tweening.DOTween.Init();
        instance = this;
    }

    public override bool OnBack()
    {
        pause.SetActive(true);
       return false;
    }

    IEnumerator Start()
    {
        int bonesRightCount = 0;
        int wrongBonesCount = 0;
        // The first dino in the list gets its own pit set and no wrong parts.
        bool firstLevel = DEngine.dino == Dino.dinoList[0];
        var pitsGO = firstLevel ? FirstLevelPits : Pits;

        Pits.SetActive(!firstLevel);
        FirstLevelPits.SetActive(firstLevel);
        pits = new List<Pit>(pitsGO.GetComponentsInChildren<Pit>());
        // pitCount keeps the full pit total, because FillPits removes pits from the list as it
        // fills them.
        pitCount = pits.Count;

        var dinoPrefab = Resources.Load<Dino>(DINOS_RESORCES_PATH + DEngine.dino);

        Sprite[] sprites = new Sprite[dinoPrefab.Bones.Length];

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i] = dinoPrefab.Bones[i].GetComponent<Image>().sprite;
        }

        if (firstLevel)
        {
            // Assumes the dino has at least four bones.
            Sprite[] firstLevelSprites = new Sprite[] { sprites[0], sprites[1], sprites[2], sprites[3] };
            FillPits(firstLevelSprites);


            bonesRightCount = firstLevelPitsCount;
            wrongBonesCount = 0;
        }
        else
        {
            bonesRightCount = sprites.Length;
            FillPits(sprites);
            // Example: 20 pits and 12 right bones request (20 − 12) / 2 = 4 wrong parts. The
            // ceiling is taken of an int, so an odd remainder rounds down in the integer division.
            wrongBonesCount = Mathf.CeilToInt(pitCount - bonesRightCount) / 2;
            FillPits(WrongParts.Get(DEngine.dino, wrongBonesCount));
            // The total counts the length of WrongParts.WrongBones, not the requested number.
            wrongBonesCount = WrongParts.WrongBones.Length;
        }

        // Only pits left unfilled remain in the list here; FillPits already hid the filled ones.
        foreach (var pit in pits)
        {
            pit.Bone.enabled = false;
        }

        totalBones = bonesRightCount + wrongBonesCount;
        BoneDowncounterText.text = string.Format("{0}/{1}", findCount, totalBones);

        // Waits until the frame ends before announcing the level is ready.
        yield return new WaitForEndOfFrame();

        if (onComplete != null)
        {
            onComplete();
        }
    }

    private void FillPits(Sprite[] sprites)
    {
        int rnd;
        Image boneImage;
        foreach (var v in sprites)
        {
            // Each sprite lands in a random remaining pit, which is then removed so no pit gets
            // two sprites; there must be at least as many remaining pits as sprites.
            rnd = Random.Range(0, pits.Count);
            boneImage = pits[rnd].Bone;
            boneImage.sprite = v;
            // Matches the fitter to the sprite's width-to-height ratio so the bone is not
            // distorted.
            boneImage.GetComponent<AspectRatioFitter>().aspectRatio = boneImage.sprite.bounds.size.x / boneImage.sprite.bounds.size.y;
            boneImage.enabled = false;
            pits.RemoveAt(rnd);
        }
    }

    public static void Fly(Image boneImage)
    {
        instance._Fly(boneImage);
    }

    void _Fly(Image boneImage)
    {
        // The bone's parent RectTransform, not the bone itself, is what moves into the bag.
        rt = boneImage.GetComponent<RectTransform>().parent as RectTransform;

        rt.SetParent(Bag);
        // The growing sibling index stacks found items in the bag in the order they arrive.
        rt.SetSiblingIndex(sibling++);

        // The counter and win check update only after the half-second delay and the one-second
        // flight.
        rt.DOLocalMove(Vector3.up * 50, 1f).SetDelay(0.5f).OnComplete(() =>
        {
            findCount++;
            BoneDowncounterText.text = string.Format("{0}/{1}", findCount, totalBones);
            WinCheck(); 
        });
    }

    void WinCheck()
    {
        if (findCount != totalBones)
            return;

        final.SetActive(true);
    }
}
