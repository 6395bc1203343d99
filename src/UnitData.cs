/*
 * Stats for one unit type, set once by the constructor and read through get-only properties. The
 * constructor prefixes the image path with Bitmap/unit/, loads the sprite through Util.GetSprite
 * and caches its bounds size as width, height and a Vector2, so later size reads do no work.
 */
using UnityEngine;

public class UnitData
{
    private string _id;
    private string _name;
    private string _element;
    private string _moveType;
    private int _move;
    private int _cost;
    private int _exp;
    private int _hp;
    private int _mp;
    private int _atk;
    private int _def;
    private int _dex;
    private int _spd;
    private int _rmin;
    private int _rmax;
    private float _scale;
    private string _imgPath;
    private Sprite _sprite;
    private Vector2 _spriteSize;
    private float _spriteWidth;
    private float _spriteHeight;
    /// <summary>
    /// The initial empty list is replaced by whatever the constructor receives.
    /// </summary>
    private System.Collections.Generic.List<WeaponData> _weapon = new System.Collections.Generic.List<WeaponData>();

    public UnitData(string id, string name, string element, string movetype, int move, int cost, int exp, int hp, int mp, int atk, int def, int dex, int spd, int rmin, int rmax, float scale, string path, string multispr, System.Collections.Generic.List<WeaponData> weaponList)
    {
        _id = id;
        _name = name;
        _element = element;
        _moveType = movetype;
        _move = move;
        _cost = cost;
        _exp = exp;
        _hp = hp;
        _mp = mp;
        _atk = atk;
        _def = def;
        _dex = dex;
        _spd = spd;
        _rmin = rmin;
        _rmax = rmax;
        _scale = scale;
        _imgPath = "Bitmap/unit/" + path;
        _sprite = Util.GetSprite(_imgPath, multispr);
        // bounds is read straight from the loaded sprite, so the constructor needs Util.GetSprite
        // to return a sprite for this path.
        _spriteWidth = _sprite.bounds.size.x;
        _spriteHeight = _sprite.bounds.size.y;
        _spriteSize = new Vector2(_spriteWidth, _spriteHeight);
        // The caller's list is stored by reference, so later changes to it show through Weapon.
        _weapon = weaponList;
    }

    public string ID
    {
        get { return _id; }
    }

    public string Name
    {
        get { return _name; }
    }

    public string Element
    {
        get { return _element; }
    }

    /// <summary>
    /// TYPE returns the move type string given as movetype.
    /// </summary>
    public string TYPE
    {
        get { return _moveType; }
    }

    public int MV
    {
        get { return _move; }
    }

    public int Cost
    {
        get { return _cost; }
    }

    public int EXP
    {
        get { return _exp; }
    }

    public int HP
    {
        get { return _hp; }
    }

    public int MP
    {
        get { return _mp; }
    }

    public int ATK
    {
        get { return _atk; }
    }

    public int DEF
    {
        get { return _def; }
    }

    public int DEX
    {
        get { return _dex; }
    }

    public int SPD
    {
        get { return _spd; }
    }

    /// <summary>
    /// RengeMin and RengeMax return rmin and rmax exactly as the constructor received them.
    /// </summary>
    public int RengeMin
    {
        get { return _rmin; }
    }

    public int RengeMax
    {
        get { return _rmax; }
    }

    public float Scale
    {
        get { return _scale; }
    }

    public string ImagePath
    {
        get { return _imgPath; }
    }

    public Sprite Spr
    {
        get { return _sprite; }
    }

    /// <summary>
    /// SprSize, SprWidth and SprHeight are the sprite's bounds taken at construction and are not
    /// multiplied by Scale.
    /// </summary>
    public Vector2 SprSize
    {
        get { return _spriteSize; }
    }

    public float SprWidth
    {
        get { return _spriteWidth; }
    }

    public float SprHeight
    {
        get { return _spriteHeight; }
    }

    public System.Collections.Generic.List<WeaponData> Weapon
    {
        get { return _weapon; }
    }
}
