/*
 * Inspector-assigned references to an arena's objects, pedestal materials, summoner anchor
 * transforms, wall and light; it holds no behaviour.
 */
using UnityEngine;

public class Arena : MonoBehaviour
{
    public string id;
    public GameObject arena;
    public GameObject checker;
    public Material leftPedistal;
    public Material rightPedistal;
    public Transform rightSummonerPosition;
    public Transform leftSummonerPosition;
    public GameObject wall;
    public GameObject light;
}
