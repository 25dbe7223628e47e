/*
 * Adds labels for points and total points, plus star sprites, to the fields of LapView.
 */
using UnityEngine;

public class LapPlayerView : LapView{
	public UILabel points;
	public UILabel totalPoints;

	public UISprite[] stars;
}
