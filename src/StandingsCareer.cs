/*
 * Fills the career standings table with the current cup's title and one row per profile from
 * checkPlace, with the player's row colored. Afterwards it numbers the profiles from 1 in the
 * order of Places.
 */
using Menu.Model;
using UnityEngine;

public class StandingsCareer : MonoBehaviour
{
	public UILabel title;
	public UILabel[] labels;
	public UILabel[] labelsPts;
	public void showTable()
	{
		if (MenuModel.Instance.career.CareerStarted) {
			title.text = MenuModel.Instance.career.getCurrentCup().labelName;
			System.Collections.Generic.List<ProfileModel> l = MenuModel.Instance.profiles.checkPlace();
			// The labels and labelsPts arrays need at least as many entries as there are profiles.
			for (int i = 0; i < l.Count; i++) {
				labelsPts[i].text = labels[i].text = string.Empty;
				if (l[i].profileName == MenuModel.Instance.profiles.player.profileName) {
					labelsPts[i].text = labels[i].text = "[f8f069]";
				}
				labels[i].text += (i + 1).ToString() + ". " + l[i].profileName;
				labelsPts[i].text += l[i].CareerPoints.ToString();
			}
			int place = 1;
			foreach (ProfileModel model in MenuModel.Instance.profiles.Places) {
				model.place = place++;
			}
		}
	}
}
