/*
 * Emits one particle burst, then after delayTime stops emitting, detaches from its parent and
 * deactivates itself and its children; Spawn restarts this by name, cancelling any pending run.
 */
using UnityEngine;
using System.Collections;

public class EmitterSwitcher : MonoBehaviour {
    public float delayTime = 0.1f;
    
    public void Spawn() {
        StopCoroutine("StartEmitter");
        StartCoroutine("StartEmitter");
    }
    
    private IEnumerator StartEmitter() {
        gameObject.particleEmitter.Emit();
        yield return new WaitForSeconds(delayTime);
        if(gameObject.particleEmitter != null) {
            gameObject.particleEmitter.emit = false;
            gameObject.transform.parent = null;
            gameObject.SetActiveRecursively(false);
        }
    }
}
