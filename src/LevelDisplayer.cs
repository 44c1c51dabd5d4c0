/*
 * Turns on the first lv flags and turns off the rest. For example, lv 2 over five flags gives on,
 * on, off, off, off; lv 0 or less turns all of them off.
 */
using UnityEngine;

public class LevelDisplayer : MonoBehaviour
{
	public UISprite[] levelFlags;

	public void ShowLevel(int lv)
	{
		int count = 0;
		foreach(UISprite flag in levelFlags)
		{
			if(lv > count)
			{
				flag.spriteName = "item_level_on";
			}
			else
			{
				flag.spriteName = "item_level_off";
			}

			count++;
		}
		
	}
}
