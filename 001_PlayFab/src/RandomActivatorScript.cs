/*
 * Activates each listed object after its own random delay between delayMin and delayMax, drawn
 * whenever the component is enabled; disabling resets the clock and deactivates them all, so the
 * sequence replays on the next enable.
 */
using UnityEngine;

public class RandomActivatorScript : MonoBehaviour
{
    public GameObject[] gos;
    public float[] delays;

    public float delayMin;
    public float delayMax;

    private float _time;

    // Use this for initialization
    private void Start ()
    {
	
    }
	
    // Update is called once per frame
    private void Update () {
        _time += Time.deltaTime;
        int c = 0;
        foreach (GameObject go in gos) 
        {
            // c walks delays in step with gos, so both arrays must have the same length, which
            // OnEnable sets up.
            if (_time > delays[c] && go.activeSelf == false) 
            {
                go.SetActive(true);
                // Scans the particle systems under this object, not just the one just activated,
                // and restarts each one whose emission is off before turning emission on.
                var pss = gameObject.GetComponentsInChildren<ParticleSystem>();
                foreach(var ps in pss) 
                {
                    if(ps == null) continue;
                    if(ps.gameObject == null) continue;
                    var em = ps.emission;
                    if(!em.enabled)
                    {
                        ps.Simulate(0f);
                        ps.Stop();
                        ps.Play();
                        em.enabled = true;
                    }
                }
            }
            c++;
        }        
    }

    public void OnEnable()
    {
        delays = new float[gos.Length];
        int i = 0;
        foreach (GameObject go in gos)
        {
            delays[i] = Random.Range(delayMin, delayMax);
            i++;
        }
    }

    public void OnDisable()
    {
        _time = 0f;
        foreach (GameObject go in gos)
        {
            go.SetActive(false);
        }
    }
}
