using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the objects that a scene would hold, with blank placeholder art, and
/// activates the scripts' objects once their fields are set, as a scene load does.
/// </summary>
static class Scenes
{
    public static GameObject Ui(string name, Transform parent = null, params Type[] components)
    {
        // Appends RectTransform to whatever was asked for, so every UI object gets one; with no
        // components it holds only that.
        GameObject go = new GameObject(name, components.Append(typeof(RectTransform)).ToArray());
        // Passing false keeps local values unchanged, and a null parent leaves the object at the
        // root.
        go.transform.SetParent(parent, false);
        return go;
    }

    public static T Ui<T>(string name, Transform parent = null) where T : Component
    {
        // Builds the object with just T besides its RectTransform and hands back that T.
        return Ui(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>An object holding the script, left inactive until its fields are set.</summary>
    public static T Script<T>(string name) where T : MonoBehaviour
    {
        // Deactivating before AddComponent means Unity holds back Awake and OnEnable until the
        // object is activated, so the script never starts with unset fields.
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>Sets each public field left empty, or each empty slot of a public array, to a blank object named after it.</summary>
    public static void Fill(MonoBehaviour script)
    {
        foreach (FieldInfo field in script.GetType().GetFields())
        {
            // A null array field fails this test and falls through to the else branch, where Blank
            // gets the array type, returns null, and the field stays null; only arrays that
            // already exist have their slots filled.
            if (field.GetValue(script) is Array array)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    // Filled slots are kept, and an empty one is named field plus index: the third
                    // empty slot of txtScore becomes "txtScore2".
                    array.SetValue(array.GetValue(i) ?? Blank(field.FieldType.GetElementType(), field.Name + i), i);
                }
            }
            else if (field.GetValue(script) == null)
            {
                // Value-type fields are never null and are untouched; a string or other non-Unity
                // type gets null back from Blank and stays null.
                field.SetValue(script, Blank(field.FieldType, field.Name));
            }
        }
    }

    static object Blank(Type type, string name)
    {
        if (type == typeof(GameObject))
        {
            // Has a RectTransform only, with no other components.
            return Ui(name);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // For a Transform type nothing is added, since the object already has one; otherwise
            // the type is added. Either way the last component found on the new, childless object
            // is returned.
            return Ui(name, null, typeof(Transform).IsAssignableFrom(type) ? new Type[0] : new[] { type }).GetComponentsInChildren<Component>().Last();
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            // Relies on the type having a public parameterless constructor.
            UnityEngine.Object blank = (UnityEngine.Object)Activator.CreateInstance(type);
            blank.name = name;
            return blank;
        }
        return null;
    }

    /// <summary>Link and The Analytics, built by the splash scene and kept from scene to scene.</summary>
    public static Link Link()
    {
        // Creates the pair only on the first call; later calls, such as Game after Menu, reuse the
        // same Link and its fields.
        if (GameObject.Find("Link") == null)
        {
            new GameObject("Link").AddComponent<Link>();
            new GameObject("The Analytics").AddComponent<TheAnalytics>();
        }
        return GameObject.Find("Link").GetComponent<Link>();
    }

    /// <summary>Stands for an animation reaching a state, then runs a few frames.</summary>
    public static void Reach(string objectName, string state)
    {
        // GameObject.Find only returns active objects, so here and in the readers below the named
        // object must be active and carry the component, or the call fails.
        GameObject.Find(objectName).GetComponent<Animator>().Play(state);
        Engine.Run(0.1f);
    }

    public static string TextOf(string objectName)
    {
        return GameObject.Find(objectName).GetComponent<Text>().text;
    }

    public static bool Logged(string text)
    {
        // True if any recorded message contains text as a substring, not only an exact match.
        return Debug.messages.Any(m => m.Contains(text));
    }

    public static Texture Dress()
    {
        // Reads the texture off the character's material, where SkinScene puts the dress.
        return GameObject.Find("Main Character").GetComponent<Renderer>().material.mainTexture;
    }

    public static Transform Accessory()
    {
        // Expects Tete to hold at least one child, the accessory.
        return GameObject.Find("Tete").transform.GetChild(0);
    }

    /// <summary>The character model with its head, where SkinScene puts the texture and accessory.</summary>
    public static Transform Character()
    {
        GameObject mainCharacter = new GameObject("Main Character", typeof(Renderer));
        // Tete is a plain object, not a UI one, parented under the character.
        new GameObject("Tete").transform.SetParent(mainCharacter.transform);
        return mainCharacter.transform;
    }

    public static Menu Menu()
    {
        // Builds Link first, as the splash scene would, before anything the menu scripts use.
        Link();
        new GameObject("Character Manager").AddComponent<CharacterManager>();
        GameObject panelFull = Ui("Panel Full New Character", null, typeof(Animator));
        Ui<Text>("Text Counter", panelFull.transform);
        Ui("Image New Character", panelFull.transform);
        GameObject panelNew = Ui("Panel New Character", null, typeof(Animator));
        Ui("Panel Character New", panelNew.transform);
        Ui<Text>("Text Name New Character", panelNew.transform);
        Ui("Panel Transition", null, typeof(Animator));
        Ui("Image Laurier");
        Ui("Panel Notif New Upgrade");
        Ui("Particle Firework", null, typeof(ParticleSystem));
        Ui("Particle Welcome", null, typeof(ParticleSystem));
        Ui("Panel Settings", null, typeof(Animator));
        Ui("Image Sound On", Ui("Button Sound").transform);
        foreach (string name in new[] { "Text Name Character", "Text Average Score", "Text Arene", "Text Diams", "Text Nombre Perso Disponible" })
        {
            Ui<Text>(name);
        }
        foreach (string name in new[] { "Image Arene", "Button New Key", "Button Reinitialiser", "Panel Character", "Panel Current Character" })
        {
            Ui<Image>(name);
        }
        foreach (string name in new[] { "Button Menu Home", "Button Menu Scores", "Button Menu Bonus" })
        {
            Ui<Image>("Icon", Ui(name, null, typeof(Image)).transform);
        }
        // Twenty buttons named "Button (0)" to "Button (19)", each with an Image child named
        // "Image".
        for (int i = 0; i < 20; i++)
        {
            Ui<Image>("Image", Ui("Button (" + i + ")", null, typeof(Button)).transform);
        }
        Text[] txtScore = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            Transform panelScore = Ui("Panel Score Character (" + i + ")").transform;
            Ui<Image>("Image Head", panelScore);
            // Keeps each score text in the order its panel was built, for menu.txtScore.
            txtScore[i] = Ui<Text>("Text Score", panelScore);
        }
        Transform dots = Ui("Panel Dot").transform;
        Transform dotsArena = Ui("Panel Dot Arena").transform;
        for (int i = 0; i < 5; i++)
        {
            Ui<Image>("Dot", dots);
            // Panel Dot gets five dots, but Panel Dot Arena only gets the first four.
            if (i < 4)
            {
                Ui<Image>("Dot", dotsArena);
            }
        }
        Transform mainCharacter = Character();
        // Twenty accessory prefabs, goAccessoire0 to goAccessoire19, in index order.
        new GameObject("Accessoire").AddComponent<accessoire>().goAccessoire = Enumerable.Range(0, 20).Select(i => Prefab("goAccessoire" + i)).ToArray();

        Menu menu = Script<Menu>("Menu");
        // Order matters: slot 0 is the new-character panel and slot 1 is the full one.
        menu.panelMore = new[] { panelNew.GetComponent<Animator>(), panelFull.GetComponent<Animator>() };
        menu.goMainCharacter = mainCharacter;
        menu.txtScore = txtScore;
        menu.panelHome = Ui("Panel Home", null, typeof(Animator));
        menu.panelStats = Ui("Panel Stats", null, typeof(Animator));
        menu.panelUpgrade = Ui("Panel Upgrade", null, typeof(Animator));
        menu.panelSendFeedback = Ui("Panel Send Feedback");
        Ui("Panel Sending", menu.panelSendFeedback.transform);
        Ui("Panel Send Failed", menu.panelSendFeedback.transform);
        for (int i = 0; i < 4; i++)
        {
            // Writes into four slots of an array that must already exist on Menu, because indexing
            // a null array would throw.
            menu.buttonUpgrade[i] = Ui("Button Upgrade", null, typeof(Button));
        }
        // Runs after the hand assignments, so only fields still empty get blanks.
        Fill(menu);
        SkinScene skinScene = Script<SkinScene>("SkinScene");
        // The menu is activated before the SkinScene script.
        menu.gameObject.SetActive(true);
        skinScene.gameObject.SetActive(true);
        return menu;
    }

    public static GameObject Prefab(string name, params Type[] components)
    {
        return Ui(name, null, components).MakePrefab();
    }

    static GameObject Walls(string name)
    {
        GameObject walls = Prefab(name);
        // Each wall prefab carries a left and a right wall child.
        Ui("Wall Left", walls.transform);
        Ui("Wall Right", walls.transform);
        return walls;
    }

    /// <summary>Sends what the player touches, as the physics engine would.</summary>
    public static void Touch(Component other)
    {
        // Sends the other object's Collider2D; without one, GetComponent passes null. Goal, Diams,
        // Bonus and Brick are built with BoxCollider2D for this reason.
        GameObject.Find("Player").SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
    }

    public static DecorManager Game(int arene = 0)
    {
        // Stored before any script is activated, so the chosen arena is already saved when they
        // start.
        PlayerPrefs.SetInt("Arene", arene);
        Link link = Link();
        link.textureGround = new Texture { name = "Ground" };
        link.goUpBuilding = Walls("Wall Up");
        link.goDownBuilding = Walls("Wall Down");
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        // Empty parent; Play takes its first child as the brick, so by then something must have
        // put one there.
        new GameObject("masterBrick");
        new GameObject("Arene", typeof(Renderer));
        Ui("Old Wall", Ui("Position Haut").transform);
        Ui("Old Wall", Ui("Position Bas").transform);
        Ui("Panel Logo", null, typeof(Animator));
        Ui("Text Logo", null, typeof(Animator));
        Ui("Panel Up", null, typeof(Animator));
        Transform superScore = Ui("Panel Super Score", null, typeof(Animator)).transform;
        foreach (string name in new[] { "Text The Score", "Text Super Score", "Text Top Score" })
        {
            Ui<Text>(name, superScore);
        }
        Ui("Text No Notif", Ui("Panel Contain Notif").transform);
        Ui<Text>("Text Top", Ui("Panel High Score In Game").transform);
        Transform panelBonus = Ui("Panel Bonus").transform;
        Ui<Text>("Text Bonus", panelBonus);
        Ui<Image>("Sliding Bonus", panelBonus);
        Ui<Image>("Icon Bonus", panelBonus);
        foreach (string name in new[] { "Button Pause", "Image Icon Current Character", "Panel Tuto Turn", "Text Dangerous Fly", "Canvas", "Contains Panel Messages" })
        {
            Ui<Image>(name);
        }
        Ui<Text>("Text Nombre Notif");
        Ui<Text>("Text Information");

        myUI ui = Script<myUI>("myUI");
        ui.panelMenuSimple = Ui("Panel Menu Simple");
        Ui("Button Menu", ui.panelMenuSimple.transform);
        Ui("Button Restart", ui.panelMenuSimple.transform);
        // Four null slots, which Fill gives blanks named spriteIconBonus0 to spriteIconBonus3.
        ui.spriteIconBonus = new Sprite[4];
        ui.panelDiams = Prefab("Notification Diams", typeof(Button));
        ui.panelNewPresent = Prefab("Notification New Present", typeof(Button));
        ui.panelWatchAds = Prefab("Notification Watch Ads", typeof(Button), typeof(Advetising));
        ui.panelWaitForPresent = Prefab("Notification Wait For Present");
        Ui<Text>("Text", ui.panelWaitForPresent.transform);
        ui.panelSimple = Prefab("Notification Simple");
        Ui<Text>("Text", ui.panelSimple.transform);
        ui.panelAdsFail = Prefab("Panel Error Ads");
        Transform box = Ui("Box", ui.panelAdsFail.transform).transform;
        Ui<Text>("Text", box);
        Ui("Button Close", box, typeof(Button));
        ui.panelGetPresent = Prefab("Panel Full New Pack Diams", typeof(Animator));
        Ui<Text>("Text Nombre Diams Earned", ui.panelGetPresent.transform);
        Transform button = Ui("Button Pack Diams", Ui("Panel Button", ui.panelGetPresent.transform).transform, typeof(Button)).transform;
        Ui<Text>("Text Button Pack Diams", button);
        ui.particleDiams = Prefab("Particle Diams");
        Fill(ui);

        DecorManager decor = Script<DecorManager>("DecorManager");
        decor.gameObject.AddComponent<DiamsManager>();
        decor.goBrique = Prefab("Brick", typeof(BoxCollider2D));
        // The tag is set on the prefab itself, so anything made from it carries the same tag.
        decor.goBrique.tag = "brick";
        new GameObject("Brick Model", typeof(Renderer)).transform.SetParent(decor.goBrique.transform);
        decor.goal = Ui("Goal", null, typeof(BoxCollider2D)).transform;
        decor.diams = Ui("Diams", null, typeof(BoxCollider2D)).transform;
        decor.bonus = Ui("Bonus", null, typeof(BoxCollider2D)).transform;
        Fill(decor);

        PlayerPhysics player = Script<PlayerPhysics>("Player");
        player.gameObject.AddComponent<BoxCollider2D>();
        // Activation order is UI first, then DecorManager, then the player.
        ui.gameObject.SetActive(true);
        decor.gameObject.SetActive(true);
        player.gameObject.SetActive(true);
        return decor;
    }

    /// <summary>A game that scores, then ends on the first brick.</summary>
    public static void Play(int score)
    {
        DecorManager decor = Game();
        // One frame lets the activated scripts start before anything is touched.
        Engine.Frame();
        for (int i = 0; i < score; i++)
        {
            // With score 3, the goal is touched three times.
            Touch(decor.goal);
        }
        Engine.Run(1.1f);
        // The first child of masterBrick is taken to be a brick, and touching it ends the game.
        Touch(GameObject.Find("masterBrick").transform.GetChild(0));
    }
}
