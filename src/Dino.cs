/*
 * A component on each dino prefab that carries the dino's identity, its bone objects and the local
 * position where the prefab is placed, plus the DINO enum of every dino. Static helpers load a
 * dino's name sprite from Resources through localized text and list every dino except NOT_SET.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dino : MonoBehaviour
{
    public enum DINO
    {
        NOT_SET,
        Tarbosaurus,
        Spinosaurus,
        Compsognathus,
        Nigersaurus,
        Pliosauroidea,
        Amargasaurus,
        Therizinosaurus,
        Iguanodon,
        Therapsida,
        Protoceratops,
        Pterosaur,
        Stegosaurus
    }

    public DINO dinoName;
    public GameObject[] Bones;
    public Vector3 pos;

    private static List<DINO> _dinoList = new List<DINO>();

    public static Sprite GetNameSprite(DINO name)
    {
        // The asset path is "text/" followed by whatever LocalizationText.GetText returns for the
        // enum name.
        return Resources.Load<Sprite>(string.Format("text/{0}", LocalizationText.GetText(name.ToString())));
    }

    public static List<DINO> dinoList
    {
        get
        {
            // Filled on first read and then cached. The same list object is returned each time, so
            // a caller that changes it changes what later callers see.
            if (_dinoList.Count == 0)
            {
                foreach (var d in System.Enum.GetValues(typeof(DINO)))
                {
                    if ((DINO)d == DINO.NOT_SET)
                        continue;

                    _dinoList.Add((DINO)d);
                }
            }

            return _dinoList;
        }
    }
}
