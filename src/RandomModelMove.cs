using UnityEngine;

/// <summary>
/// Script for moving the model randomlly.
/// </summary>
public class RandomModelMove : MonoBehaviour
{
	private float range;
	private float range2;
	private float range3;
	
	//Amount of move on x axis option.
	public float randomMoveX = 20.0f;
	//Amount of move on y axis option.
	public float randomMoveY = 20.0f;
	//Amount of rotate.
	public float randomMoveZ = 2.0f;

    //Move the model a little.	
	private void Update()
	{
		// Sin + 1 ranges over 0..2, so the offset is 0..0.1 with a divisor of 20.
		range 	= (Mathf.Sin(Time.time) + 1) / this.randomMoveX;
		range2 	= (Mathf.Sin(Time.time) + 1) / this.randomMoveY;
		range3	= (Mathf.Sin(Time.time)) * this.randomMoveZ;
		// range - range / 2 is half of range. For example, the offset ranges over 0..0.05 for 20.
		this.transform.localPosition 	= new Vector3(range - range / 2, range2 - range2 / 2, 0);
		this.transform.localRotation	= Quaternion.Slerp(this.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, range3)), 2 * Time.deltaTime);
	}
}
