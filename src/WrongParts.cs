/*
 * Picks random bone sprites from other dinosaurs as wrong parts, loads them from Resources, and
 * keeps the last result in a static field that LevelController clears.
 */
using System.Collections.Generic;
using UnityEngine;

public class WrongParts : MonoBehaviour {

    private const int MAX_BONES = 18;

	public static Sprite[] WrongBones;

    public static Sprite[] Get(Dino.DINO dino, int count)
    {
        var scr = new Sprite[count];
		string otherDinoName;
        Sprite res;
        
        var arr = new List<int>();
        for(int i=1; i<=MAX_BONES; ++i)
            arr.Add(i);
        int k = 0;

        var list = new List<string>();
        foreach(var item in Dino.dinoList)
            if(item != dino)
                list.Add(item.ToString());

        do
        {
            // Each try takes a random other dinosaur and an unused bone number from 1 to 18; the
            // number is removed even if loading fails, so there are at most 18 tries.
            otherDinoName = list[Random.Range(0, list.Count)];
            int n = Random.Range(0, arr.Count);
            res = Resources.Load<Sprite>("bones/" + otherDinoName + "/" + string.Format("bones ({0})", arr[n]));
                
            if(res != null)
                scr[k++] = res;
            arr.RemoveAt(n);
		}
		while(k != count && arr.Count > 0);
		// With too few sprites, only those found are returned.
		System.Array.Resize(ref scr, k);

		WrongBones = scr;
						
		return scr;
	}

}
