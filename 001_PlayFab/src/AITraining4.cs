/*
 * Enemy AI that only adds a 1.5 second delay before the base AISummoner turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AITraining4 : AISummoner {

	public override IEnumerator DoAction()
    {
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(base.DoAction());
    }
}
