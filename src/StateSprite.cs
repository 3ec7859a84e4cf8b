/*
 * Loads three pit-state sprites into a static array when the shared instance is built, and hands
 * them out through an indexer taking 0 to 2.
 */
using UnityEngine;

public class StateSprite
{
    public static StateSprite sprites = new StateSprite();
    static Sprite[] _sprite;

    public StateSprite()
    {
        _sprite = new Sprite[3];
        _sprite[0] = Resources.Load<Sprite>("pit/state0");
        _sprite[1] = Resources.Load<Sprite>("pit/state1");
        _sprite[2] = Resources.Load<Sprite>("pit/state2");
    }

    public Sprite this [int index]
    {
        get
        {
            return _sprite[index];
        }
    }
}
