/*
 * Holds the list of difficulty levels and the selected index, which is not saved.
 * CareerModel.loadLevel sets the index from the cup before a race loads.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DifficultModel {
	
	protected int difficultLevelIndex;
	
	public List<DifficultLevel> diffLevels = new List<DifficultLevel>();
	
	public int DifficultLevelIndex{
		get{return difficultLevelIndex;}
		set{difficultLevelIndex = value;}
	}
	
	public DifficultLevel getCurrentDifficultLevel(){
		return diffLevels[difficultLevelIndex];	
	}

}
