using UnityEngine;

/// <summary>
/// Carries between scenes the arena chosen in the menu (ground and walls) and the current
/// character's icon, texture and accessory.
/// </summary>
public class Link : MonoBehaviour {

    public Texture textureGround;
    public GameObject goUpBuilding;
    public GameObject goDownBuilding;

    public Sprite spriteIconCharacter;

    public Texture textureCharacter;
    public bool haveTextureCharacter;
    public GameObject accessoireCharacter;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
