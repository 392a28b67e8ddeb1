/*
 * Keeps a world-space indicator (level text, health and damage bars, icon, popup) floating over a
 * target by setting its position every frame to the target's position plus `offsets`.
 * `SetSummoner` stores the summoner and side, writes the level derived from its XP, and picks the
 * offsets. `AddSpecialOffset` and `RemoveSpecial` shift the height while a special is ready.
 * `Start` must cache the transform before `Update` moves it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SummonerFollower : MonoBehaviour
{
    public Transform target;
    private Transform myTransform;
    private SummonerElement se;
    private Side side;
    /// <summary>
    /// Default height used until `SetSummoner` picks a per-summoner value.
    /// </summary>
    public Vector3 offsets = new Vector3(0f, 2.5f, -1f);
    public TextMeshProUGUI level;
    public Image healtBar;
    public Image damageBar;
    public SpriteRenderer icon;
    public TextMeshProUGUI hpText;
    public TextMeshProUGUI popUp;

    private static Dictionary<string, int> ana;

    private void Start()
    {
        myTransform = transform;
    }

    public void SetTarget(Transform t)
    {
        target = t;
    }

    public void SetSummoner(SummonerElement se, Side side)
    {
        this.se = se;
        this.side = side;
        level.text = DeckManager.Instance.GetSummunerLevelByExp(se.summonerXp).ToString();
        UpdateOffset();
    }

    private void UpdateOffset()
    {
        if (se == null)
            return;

        // The x offset is mirrored by side: +0.26 for LEFT and -0.26 otherwise, so the indicator
        // leans the same way on both sides. The y offset changes per summoner, from 3 to 3.5.
        switch (se.nomeSummoner)
        {
            case "Mirai":
                if (side == Side.LEFT)
                    offsets = new Vector3(0.26f, 3.1f, -1f);
                else
                    offsets = new Vector3(-0.26f, 3.1f, -1f);
                break;
            case "Mars":
                if (side == Side.LEFT)
                    offsets = new Vector3(0.26f, 3.5f, -1f);
                else
                    offsets = new Vector3(-0.26f, 3.5f, -1f);
                break;
            case "Remesis":
                if (side == Side.LEFT)
                    offsets = new Vector3(0.26f, 3f, -1f);
                else
                    offsets = new Vector3(-0.26f, 3f, -1f);
                break;
            case "Chrona":
                if (side == Side.LEFT)
                    offsets = new Vector3(0.26f, 3f, -1f);
                else
                    offsets = new Vector3(-0.26f, 3f, -1f);
                break;
            // An unlisted summoner gets -0.26 on both sides.
            default:
                offsets = new Vector3(-0.26f, 3.5f, -1f);
                break;
        }
    }

    public void AddSpecialOffset()
    {
        // Raises the indicator by 0.7 and has no guard. Each call must be matched by one
        // `RemoveSpecial`, or the height drifts; e.g. two raises and one removal leave it 0.7 too
        // high.
        offsets.y += 0.7f;
    }

    public void RemoveSpecial()
    {
        offsets.y -= 0.7f;
    }


    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            // Nothing moves while `target` is null.
            myTransform.position = target.position + offsets;
        }
    }
}
