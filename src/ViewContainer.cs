/*
 * Cycles through a copied list of items with a wrapping index, for next and previous browsing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewContainer<T> 
{
	private int index;
	
	private List<T> list = new List<T>();
	public ViewContainer(T[] t)
	{
		list.AddRange(t);
	}

	public void next()
	{
		setIndex(1);
	}
		
	public void prev()
	{
		setIndex(-1);
	}
	
	public T getCurrent()
	{
		return list[index];
	}
	
	public int getIndex()
	{
		return index;
	}
	
	/// <summary>
	/// Adds i to the index rather than setting it, then wraps to the other end: with 5 items, 4
	/// plus 1 gives 0 and 0 minus 3 gives 4.
	/// </summary>
	public void setIndex(int i)
	{
		index += i;
		
		if(index < 0) 
			index = list.Count - 1;
		else if(index >= list.Count) 
			index = 0;
	}
	
	public List<T> getList()
	{
		return list;
	}
}
