using UnityEngine;

/// <summary>
/// Something a button can start and stop.
/// </summary>
public interface IStartable
{
	void start();
	void stop();
}
