/*
 * When enabled, and only if a career has started, fills two label sets with the current cup's
 * first three prize amounts.
 */
using UnityEngine;

public class PrizeLabelCareer : MonoBehaviour 
{
	public UILabel first;
	
	public UILabel second;
	
	public UILabel third;
	
	public UILabel first1;
	
	public UILabel second1;
	
	public UILabel third1;
	
	void OnEnable()
	{
		if(MenuModel.Instance.career.CareerStarted)
		{
			// The $#,# format shows 25000 as $25,000 under an English culture, while 0 prints as a
			// bare $.
			string s = MenuModel.Instance.career.getCurrentCup().moneyForPlace[0].ToString("$#,#");
			first.text = s;
			first1.text = s;
			
			s = MenuModel.Instance.career.getCurrentCup().moneyForPlace[1].ToString("$#,#");
			second.text = s;
			second1.text = s;
			
			s = MenuModel.Instance.career.getCurrentCup().moneyForPlace[2].ToString("$#,#");
			third.text = s;
			third1.text = s;
		}
	}
}
