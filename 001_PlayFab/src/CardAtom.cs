/*
 * Builds and drives the visible face of a card. Initialize looks up named child sockets and puts a
 * model in each: the element, the mana cost and the special symbol. It also sets the level text
 * and maps a 250-pixel region of the avatar texture onto the avatar mesh. After that, the owning
 * card calls the glow, loader, level, black-and-white and size methods as the game changes, and
 * DOTween animates the fades and scales. Those methods use the references that GetReferences
 * assigns, so Initialize has to run before them.
 */
using DG.Tweening;
using SmartLocalization;
using TMPro;
using UnityEngine;

public class CardAtom : MonoBehaviour
{
    public Animator myAnimator;
    public Transform loadingBar;
    public Transform glowTransform;
    public Transform elementSocket;
    public Transform manaSocket;
    public Transform specialSymbolSocket;
    public Transform avatar;
    public TextMeshPro level;
    public MeshRenderer glow;
    public CardPedina card;

    FMOD.Studio.EventInstance cardSpawnSound;

    private Color green = Color.green;

    private void Start()
    {
        // Each card face creates its own FMOD instance and plays it once, when Start runs.
        cardSpawnSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/card_in");
        cardSpawnSound.start();
    }

    public void Initialize(PedinaInfo pi)
    {
        GetReferences();
        SetElement(pi.element);
        SetManaCost(pi.manaCost);
        // The special symbol is read from the UnitSpecialAbility component on the special action
        // prefab, so that prefab must carry one.
        SetSpecialSymbol(pi.specialActionPrefab.GetComponent<UnitSpecialAbility>().specialSymbol);
        SetLevel(pi.level);
        // The avatar comes from the entry for the current evolution index pi.evo in avatarsDeck.
        SetAvatar(pi.avatarsDeck[pi.evo].texture, pi.avatarsDeck[pi.evo].textureRectOffset, pi);
        myAnimator = GetComponent<Animator>();
    }

    /// <summary>
    /// Variant for magic cards: it fills only the element, the special symbol and the avatar, so
    /// the mana socket stays empty.
    /// </summary>
    public void Initialize(MagicInfo mi, int level)
    {
        GetReferences();
        SetElement(mi.element);
        SetSpecialSymbol(mi.specialSymbol);
        SetAvatar(mi.avatar.texture, mi.avatar.textureRectOffset, mi);
        myAnimator = GetComponent<Animator>();
    }

    void GetReferences()
    {
        // Only direct children are scanned, matched by exact name. If a name is absent, its field
        // keeps whatever it held before. If a name appears twice, the last matching child wins.
        foreach (Transform t in transform)
        {
            if (t.GetComponent<Transform>().name == "Card_Element_Socket")
            {
                elementSocket = t;
            }
            else if (t.GetComponent<Transform>().name == "Card_Mana_Socket")
            {
                manaSocket = t;
            }
            else if (t.GetComponent<Transform>().name == "Card_Avatar")
            {
                avatar = t;
            }
            else if (t.GetComponent<Transform>().name == "Card_LoaderFrame")
            {
                // The bar is the first child of the loader frame. Its x scale is set to 0 so it
                // starts empty, and UpdateLoader later grows it.
                loadingBar = t.GetChild(0);
                loadingBar.localScale = new Vector3(0, 1, 1);
            }

            else if (t.GetComponent<Transform>().name == "Card_Special_Socket")
            {
                specialSymbolSocket = t;
            }
            else if (t.GetComponent<Transform>().name == "Card_Glow")
            {
                glow = t.GetComponent<MeshRenderer>();
                // A duration of 0 hides the glow at once, with no visible fade.
                TurnOffGlow(0f);
            }
            else if (t.GetComponent<Transform>().name == "Level_Text")
            {
                level = t.GetComponent<TextMeshPro>();
            }
        }
    }

    private void SetLevel(int i)
    {
        // Levels are zero-based, so level 0 is shown as the localized CARD_LEVEL text followed by
        // "1".
        level.text = LanguageManager.Instance.GetTextValue("CARD_LEVEL") + " " + (i + 1);
    }

    void SetElement(Element element)
    {
        // The enum value indexes CardUtil.elements. SetParent keeps the world position by default,
        // so the local position and rotation are zeroed afterwards to seat the model at the
        // socket's origin.
        GameObject o = Instantiate(element.ToFBX());
        o.layer = 16;
        o.transform.SetParent(elementSocket);
        o.transform.localPosition = Vector3.zero;
        o.transform.localEulerAngles = Vector3.zero;
    }

    void SetManaCost(int manaCost)
    {
        // The mana cost itself is the index into CardUtil.numbers, so every cost must fall inside
        // that array.
        GameObject o = Instantiate(manaCost.ToFBX());
        o.layer = 16;
        o.transform.SetParent(manaSocket);
        o.transform.localPosition = Vector3.zero;
        o.transform.localEulerAngles = Vector3.zero;
    }

    void SetSpecialSymbol(SpecialSymbol special)
    {
        GameObject o = Instantiate(special.ToFBX());
        o.layer = 16;
        o.transform.SetParent(specialSymbolSocket);
        o.transform.localPosition = Vector3.zero;
        o.transform.localEulerAngles = Vector3.zero;
    }

    void SetAvatar(Texture texture, Vector2 offsets, PedinaInfo pi)
    {
        // Renderer.material gives this renderer its own material instance, so the texture changes
        // stay on this card.
        Material material = avatar.GetComponent<MeshRenderer>().material;

        material.mainTexture = texture;
        // Offset is the rect position divided by the texture size, and scale is 250 divided by the
        // texture size. For example, a rect at (500, 250) in a 1000×500 texture gives offset (0.5,
        // 0.5) and scale (0.25, 0.5).
        material.mainTextureOffset = new Vector2(pi.avatarsDeck[pi.evo].textureRect.x / pi.avatarsDeck[pi.evo].texture.width, pi.avatarsDeck[pi.evo].textureRect.y / pi.avatarsDeck[pi.evo].texture.height);
        material.mainTextureScale = new Vector2(250f / pi.avatarsDeck[pi.evo].texture.width, 250f / pi.avatarsDeck[pi.evo].texture.height);
    }

    void SetAvatar(Texture texture, Vector2 offsets, MagicInfo mi)
    {
        Material material = avatar.GetComponent<MeshRenderer>().material;

        material.mainTexture = texture;
        material.mainTextureOffset = new Vector2(mi.avatar.textureRect.x / mi.avatar.texture.width, mi.avatar.textureRect.y / mi.avatar.texture.height);
        material.mainTextureScale = new Vector2(250f / mi.avatar.texture.width, 250f / mi.avatar.texture.height);
    }

    void SetAvatar(Texture texture, PedinaInfo pi)
    {
        Debug.Log(texture.width + " " + texture.height);
        avatar.GetComponent<MeshRenderer>().material.mainTexture = texture;
    }

    void SetAvatar(Texture texture)
    {
        avatar.GetComponent<MeshRenderer>().material.mainTexture = texture;
    }

    public void UpdateLoader(float percentage)
    {
        // The value is a fraction from 0 to 1, where x scale 1 is the full bar. It is tweened over
        // 0.3 s.
        loadingBar.DOScaleX(percentage, 0.3f);
    }

    public void TurnOnGlow(Color color)
    {
        // glow is only assigned when a Card_Glow child exists, so a card without one ignores glow
        // calls.
        if (glow == null) return;
        // The colour is set first, alpha included, and the fade then drives alpha to 1.
        glow.material.color = color;
        glow.material.DOFade(1, 0.3f);
    }

    public void TurnOffGlow(float time = 0.3f)
    {
        if (glow == null) return;
        glow.material.DOFade(0, time);
    }

    public void ShowLevel()
    {
        level.DOFade(1, 0.4f);
    }

    public void HideLevel()
    {
        // Killing running tweens stops a pending ShowLevel fade from overriding this hide.
        level.DOKill();
        level.DOFade(0, 0.2f);
    }

    /// <summary>
    /// Effetto B and W attivo.
    /// </summary>
    public void BlackAndWhite()
    {
        // "_BeW" set to 0 turns the grey look on. The mana socket is empty on magic cards, which
        // is why it has a childCount guard.
        transform.GetChild(0).GetComponent<Renderer>().material.SetFloat("_BeW", 0f);

        if (manaSocket.childCount > 0)
            manaSocket.GetChild(0).GetComponent<Renderer>().material.SetFloat("_BeW", 0f);

        if (elementSocket.childCount > 0)
            elementSocket.GetChild(0).GetComponent<Renderer>().material.SetFloat("_BeW", 0f);

        specialSymbolSocket.GetChild(0).GetComponent<Renderer>().material.SetFloat("_BeW", 0f);
    }

    /// <summary>
    /// Effetto B and W spento.
    /// </summary>
    public void Colored()
    {
        // "_BeW" set to 1 restores colour on the same renderers.
        transform.GetChild(0).GetComponent<Renderer>().material.SetFloat("_BeW", 1f);

        if (manaSocket.childCount > 0)
            manaSocket.GetChild(0).GetComponent<Renderer>().material.SetFloat("_BeW", 1f);
        if (elementSocket.childCount > 0)
            elementSocket.GetChild(0).GetComponent<Renderer>().material.SetFloat("_BeW", 1f);
        specialSymbolSocket.GetChild(0).GetComponent<Renderer>().material.SetFloat("_BeW", 1f);
    }

    public void SmallSize()
    {
        // Scales the parent to 0.8× GameManager.cardScale. Vector3.Scale with Vector3.one returns
        // cardScale unchanged. OutBack overshoots slightly before settling.
        transform.parent.DOScale(Vector3.Scale(Vector3.one, GameManager.Instance.cardScale) * 0.8f, 0.5f).SetEase(Ease.OutBack);
    }

    public void OriginalSize()
    {
        transform.parent.DOScale(Vector3.Scale(Vector3.one, GameManager.Instance.cardScale), 0.5f).SetEase(Ease.OutBack);
    }
}
