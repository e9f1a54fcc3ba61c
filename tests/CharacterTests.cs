/*
 * Checks how a character's dress texture and head accessory are chosen and carried from the menu
 * into other scenes, and how each character's stats are read. Each test starts from the reset in
 * the constructor, stores PlayerPrefs keys, moves a scene on with Engine.Run or Engine.Frame, and
 * then reads the texture, the head accessory, the Link object or PlayerPrefs. The dressing test
 * runs the menu path first and then a character scene whose Link fields are set by hand. The
 * missing-bundle test renames the bundle file only while one menu loads.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Scenes;

public class CharacterTests
{
    public CharacterTests()
    {
        // xUnit builds a new instance for each test, so every test begins from the reset done
        // here.
        Engine.Reset();
    }

    /// <summary>
    /// Reads the texture on the accessory's Renderer material; AssetBundle.LoadAsset gives each
    /// GameObject it makes a Renderer, so GetComponent finds one.
    /// </summary>
    static Texture TextureOf(Transform accessory) => accessory.GetComponent<Renderer>().material.mainTexture;

    [Fact]
    public void DressingTakesTheBundlesInTheMenuAndLinksInTheGame()
    {
        PlayerPrefs.SetInt("indicePersonnageMax", 11);
        PlayerPrefs.SetInt("indicePersonnage", 1);
        // The 0.2 seconds give the bundle load and the dressing time to finish before anything is
        // checked.
        Menu();
        Engine.Run(0.2f);
        Link link = Link();
        SkinScene skinScene = GameObject.Find("SkinScene").GetComponent<SkinScene>();

        Assert.Equal("Texture Mama", Dress().name);
        Assert.Equal("Mama Africa(Clone)", Accessory().name);
        // Assert.Same checks that the dress and the accessory share one texture object, not just a
        // texture with the same name.
        Assert.Same(Dress(), TextureOf(Accessory()));
        Assert.Same(Dress(), link.textureCharacter);
        Assert.Equal("Mama Africa", link.accessoireCharacter.name);

        PlayerPrefs.SetInt("indicePersonnage", 11);
        skinScene.setGoodPersonnage();
        Engine.Frame();
        Assert.Equal("Texture Teacher", Dress().name);
        // One child under Tete shows that the earlier accessory was replaced, not kept beside the
        // new one.
        Assert.Equal(1, GameObject.Find("Tete").transform.childCount);
        Assert.Equal("Vieux(Clone)", Accessory().name);
        // The Vieux accessory carries no texture, unlike Mama Africa above.
        Assert.Null(TextureOf(Accessory()));
        Assert.Equal("Vieux", link.accessoireCharacter.name);

        skinScene.couleurMainBackground[11] = Color.grey;
        skinScene.gameObjectMainBackground[11] = "Forest";
        skinScene.gameObjectSecondBackground[11] = "Sky";
        Assert.Equal(Color.grey, skinScene.getColorMainBackground());
        Assert.Equal("Forest", skinScene.getStringRessourceMainBackground());
        Assert.Equal("Sky", skinScene.getStringRessourceSecondBackground());

        // Index -1 gets Teddy's texture and the Lunette Boss accessory.
        PlayerPrefs.SetInt("indicePersonnage", -1);
        skinScene.setGoodPersonnage();
        Engine.Frame();
        Assert.Equal("Texture Teddy", Dress().name);
        Assert.Equal("Lunette Boss(Clone)", Accessory().name);
        skinScene.unloadAssets();

        Engine.Reset();
        link = Link();
        // Link's fields are set by hand here, so the checks below can use Assert.Same against
        // these exact objects.
        link.textureCharacter = new Texture { name = "Texture Boss" };
        link.accessoireCharacter = new GameObject("Lunette Boss", typeof(Renderer)).MakePrefab();
        link.haveTextureCharacter = true;
        PlayerPrefs.SetInt("indicePersonnage", 4);
        Character();
        skinScene = Script<SkinScene>("SkinScene");
        skinScene.couleurSecondBackground[4] = Color.black;
        skinScene.gameObject.SetActive(true);
        Engine.Frame();

        Assert.Same(link.textureCharacter, Dress());
        Assert.Equal("Lunette Boss(Clone)", Accessory().name);
        Assert.Same(link.textureCharacter, TextureOf(Accessory()));
        Assert.Equal(Color.black, skinScene.getColorSecondBackground());
    }

    [Fact]
    public void AMissingBundleIsReportedAndTheCharacterLeftAsItWas()
    {
        string bundle = Path.Combine(Application.streamingAssetsPath, "texturecharacter");
        File.Move(bundle, bundle + ".off");
        try
        {
            Menu();
            Engine.Run(0.2f);
        }
        finally
        {
            File.Move(bundle + ".off", bundle);
        }

        Assert.True(Logged("Analytics fatalError: message=Failed to load AssetBundle!"));
        Assert.True(Logged("Analytics fatalError: message=Failed to get AssetBundle!"));
        Assert.Null(Dress());
        Assert.Equal(0, GameObject.Find("Tete").transform.childCount);
    }

    [Fact]
    public void RosterUnlocksTheFirstCharacterAndSetsTheCurrentOne()
    {
        // The roster is built with no character keys stored, and only its first entry reads as
        // unlocked.
        CharacterManager characterManager = new GameObject("Character Manager").AddComponent<CharacterManager>();
        Assert.True(characterManager.personnage[0].isUnlock());
        Assert.False(characterManager.personnage[1].isUnlock());

        PlayerPrefs.SetInt("indicePersonnage", 19);
        PlayerPrefs.SetInt("BobScore", 12);
        PlayerPrefs.SetString("currentObjectSecondGround", "Rock");
        // Choosing index 19 stores its name, zeroes its score key and clears the stored
        // second-ground object. GetString returns string.Empty for a missing key, so the check
        // passes whether that key was removed or set to empty.
        characterManager.setCurrentPersonnage();
        Assert.Equal("Bob", PlayerPrefs.GetString("name"));
        Assert.Equal("Bob", characterManager.getName());
        Assert.Equal(0, PlayerPrefs.GetInt("BobScore"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("currentObjectSecondGround"));
        Assert.True(characterManager.personnage[19].isUnlock());

        PlayerPrefs.SetInt("indicePersonnage", -1);
        characterManager.setCurrentPersonnage();
        Assert.Equal("Teddy", PlayerPrefs.GetString("name"));
    }

    /// <summary>
    /// Each row gives an index and the speed, turn speed, turn force, size and placement
    /// probability expected for it. Row -1 checks the default used out of range; it differs from
    /// index 1 only in turn speed, 5 against 6, and size, 0.6 against 0.64.
    /// </summary>
    [Theory]
    [InlineData(5, 0.075f, 6.5f, 12f, 0.56f, 1)]
    [InlineData(1, 0.08f, 6f, 10f, 0.64f, 3)]
    [InlineData(-1, 0.08f, 5f, 10f, 0.6f, 3)]
    public void StatsFollowEachCharactersTiersAndDefaultOutOfRange(int indice, float speed, float turnSpeed, float turnForce, float size, int proba)
    {
        PlayerPrefs.SetInt("indicePersonnage", indice);
        // Packing four floats into one array checks them all in one assertion, using exact
        // equality.
        Assert.Equal(new[] { speed, turnSpeed, turnForce, size }, new[] { CharacterSettings.getSpeed(), CharacterSettings.getTurnSpeed(), CharacterSettings.getTurnForce(), CharacterSettings.getSize() });
        Assert.Equal(proba, CharacterSettings.getProbaPlacementProche());
    }
}
