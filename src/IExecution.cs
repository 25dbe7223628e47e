using UnityEngine;

/// <summary>
/// Receiver of a popup dialog answer.
/// </summary>
public interface IExecution
{
	void confirm();
	void deny();
}
