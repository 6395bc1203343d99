/*
 * Holds a pilot's key, name and image path, prefixing the given path with Bitmap/pilot/ and
 * loading the sprite once in the constructor through Util.GetSprite with multispr.
 */
using UnityEngine;

public class PilotData
{
    private string _key;
    private string _name;
    private string _imgPath;
    private Sprite _sprite;

    public PilotData(string key, string name, string path, string multispr = "")
    {
        _key = key;
        _name = name;
        _imgPath = "Bitmap/pilot/" + path;
        _sprite = Util.GetSprite(_imgPath, multispr);
    }

    public string Key
    {
        get { return _key; }
    }

    public string Name
    {
        get { return _name; }
    }

    public string ImagePath
    {
        get { return _imgPath; }
    }

    public Sprite Spr
    {
        get { return _sprite; }
    }
}
