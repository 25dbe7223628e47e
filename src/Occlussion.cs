/*
 * Sets per-layer cull distances on this camera: the 32 entries match Unity's layers, zero means
 * the far clip plane, and only layer 10 is cut, at 90 on Low or Medium and 120 otherwise.
 */
using UnityEngine;

public class Occlussion : MonoBehaviour {

	// Use this for initialization
	void Start () {
        float[] distances = new float[32];
        
        switch(QualityManager.Instance.details)
        {
            case QualityManager.Details.Low:

                distances[10] = 90;
                break;
            case QualityManager.Details.Medium:
                distances[10] = 90;
                break;
            default:
                distances[10] = 120;
                break;
        }
		camera.layerCullDistances = distances;
	}
}
