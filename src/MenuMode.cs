using UnityEngine;

namespace Menu.Model
{
	/// <summary>
	/// Values of MenuModel.MenuMode; 0 is the career.
	/// </summary>
	public static class MenuMode
	{
		public const int CAREER = 0;
	}
}
