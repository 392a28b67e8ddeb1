/*
 * Restarts the game through ScenesManager whenever this component becomes enabled.
 */
using UnityEngine;

public class RestartGame : MonoBehaviour
{
	private void OnEnable()
	{
        ScenesManager.Instance.CleanSceneAndRestartGame_FromRestartScene();
    }
}
