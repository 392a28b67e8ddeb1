/*
 * Applies goblin evolution visuals: level 1 tints a material color from the piece's element
 * gradient, level 2 instantiates two prefabs and attaches them to sockets found by name under this
 * object.
 */
using UnityEngine;


public class GoblinEvolutionSetter : PedinaEvolutionSetterGeneric
{
    public string socketName;
    public string socketName2;

    public GameObject stuff1Prefab;
    public GameObject stuff2Prefab;

    //Evolve level 1 = cravattino cambia colore 
    public override void EvolveLevel1()
    {
        SkinnedMeshRenderer smr = null;

        //Ricerca del mesh tramite ciclo
        foreach (Transform t in transform)
        {
            if (t.GetComponent<SkinnedMeshRenderer>() != null)
            {
                smr = t.GetComponent<SkinnedMeshRenderer>();
                break;
            }
        }

        if (smr == null)
        {
            Debug.LogError("Mesh non trovata");
            return;
        }

        var gradient = GameUtility.color.GetElementGradient(GetComponent<PedinaCommon>().info.element);

        //Assegnazione colore
        smr.material.SetColor("_CravattinoCol", gradient.mid);
    }


    //Evolve level 2 = Arma
    public override void EvolveLevel2()
    {
        Transform sockObject;
        GameObject stuff;

        //Ricerca estensi
        sockObject = search(transform, socketName);
        //Attacccamento stuff 1
        stuff = Instantiate(stuff1Prefab);
        stuff.transform.SetParent(sockObject);
        // Zeroing local position and rotation after parenting snaps the prefab onto the socket's
        // origin and orientation.
        stuff.transform.localPosition = Vector3.zero;
        stuff.transform.localEulerAngles = Vector3.zero;


        //Ricerca estensi
        sockObject = search(transform, socketName2);
        //Attacccamento stuff 2
        stuff = Instantiate(stuff2Prefab);
        stuff.transform.SetParent(sockObject);
        stuff.transform.localPosition = Vector3.zero;
        stuff.transform.localEulerAngles = Vector3.zero;
    }
}
