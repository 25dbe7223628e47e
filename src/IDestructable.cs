using UnityEngine;

/// <summary>
/// Target that weapons can aim at and damage.
/// </summary>
public interface IDestructable
{
	Transform getTransform();
	DestructableType getType();
	void changeEnergy(int energy);
	int getCurrentEnergy();
	void setAimed(bool aimed);
	void setAimedByPlayer(bool aimed);
}
