using UnityEngine;

/// <summary>
/// In-race menu that can return to the main menu.
/// </summary>
public interface IQuickMenu
{
	void backToMenu();
}
