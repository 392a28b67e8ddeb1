/*
 * On Awake, gives this renderer's materials their render queues by index, stopping at whichever
 * list is shorter.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[]{3000};

    protected void Awake()
    {
        Material[] materials = GetComponent<Renderer>().materials;
        // With three materials and the default {3000}, only the first is changed.
        for(int i = 0; i < materials.Length && i < m_queues.Length; ++i)
        {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
