using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public class SkinScene : MonoBehaviour {

    /// <summary>
    /// Sizes the four per-character arrays below, so valid character indices are 0 to 19.
    /// </summary>
    const int nombrePersonnage = 20;

    /// <summary>
    /// L'indice du personnage actuel de l'utilisateur.
    /// </summary>
    int indiceCurrentPerso;

    /// <summary>
    /// Bundle de tout l'ensemble des textures des personnages
    /// </summary>
    private AssetBundle myLoadedAssetBundleTexture;
    /// <summary>
    /// Bundle des fonctionnalités des casquettes
    /// </summary>
    private AssetBundle myLoadedAssetBundle;

    /// <summary>
    /// Game object du character manager, peu être null si on est pas passer pas le menu.
    /// </summary>
    GameObject goCharacterManager;

    GameObject objectPersonnage;
    /// <summary>
    /// Le game object parent de tête.
    /// </summary>
    GameObject objectTete;

    /// <summary>
    /// Tableau des gameobject des accessoires
    /// </summary>
    private string[] gameobjectCasquePerso = {
		"Masque Aviator",//Aviator Mask
		"Mama Africa",//Green Head
		"Chapeau Chinois",//Chinnese
		"Little Girl",//Girl Hair bow
		"Lunette Boss",//Hat Boss cap
		"Casquette",//CasquetteFinal
		"Snow",//Snowman Hat
		"Chapeau Student",//StudentHat
		"Hat Butler",//ButlerHatBow
		"Chapeau Lunette Jeffrey",//Jeffrey Hat
		"Chapka Bucheron",//Chapka Hat
		"Vieux",//Grandpa Hat
		"Chapeau Mexicain",//Mexico Hat
		"Chapeau Serveur Egyptien",//Egyptian Hat
		"Tetine Baby",//Casque tétine
		"Chapeau Vampire",//Chapeau Vampire
		"Bonnet Vilain",//Bonnet Vilain
		"Sabre Ninja",//Sabre Ninja 
		"Carotte Snowman",//Carotte
		"Accoutrement Dealer",//CoatNDealer
		"null"//Empty 
	};

    /// <summary>
    /// These are public and serialized, so the sizes and values set in the Inspector replace these
    /// initializers.
    /// </summary>
    public Color[] couleurMainBackground = new Color[nombrePersonnage];
    public Color[] couleurSecondBackground = new Color[nombrePersonnage];

    public string[] gameObjectMainBackground = new string[nombrePersonnage];
    public string[] gameObjectSecondBackground = new string[nombrePersonnage];

	void Start () {
        objectPersonnage = GameObject.Find("Main Character");
        objectTete = GameObject.Find("Tete");

        StartCoroutine(loadAssets());
    }

    /// <summary>
    /// iEnumator load asset propre à Unity en mode streaming.
    /// </summary>
    /// <returns>Couritne.</returns>
    private IEnumerator loadAssets()
    {
        // Whether "Character Manager" exists picks the mode: when it does, textures and
        // accessories come from bundles; otherwise the ones already stored on Link are reused.
        goCharacterManager = GameObject.Find("Character Manager");

        if(goCharacterManager != null)
        {
            Debug.Log("On va chercher dans Android");
            // LoadFromCacheOrDownload needs the cache to be ready, so this waits one frame at a
            // time.
            while (!Caching.ready)
                yield return null;

            // The cache is keyed on path and version 1, so a rebuilt bundle keeps the same cached
            // copy unless this number changes.
            using (var www = WWW.LoadFromCacheOrDownload(
                Path.Combine(Application.streamingAssetsPath, "texturecharacter"), 1))
            {
                yield return www;
                // Execution continues after reporting the error; setPersonnage checks each bundle
                // field for null before using it.
                if (www.error != null)
                {
                    Debug.Log("WWW Download had an error: " + www.error);
                    GameObject.Find("The Analytics").GetComponent<TheAnalytics>().fatalError("Failed to load AssetBundle!" + SystemInfo.deviceName);
                }
                // Disposing the WWW at the end of the using block does not unload the bundle; it
                // stays loaded until unloadAssets.
                myLoadedAssetBundleTexture = www.assetBundle;
            }

            using (var www = WWW.LoadFromCacheOrDownload(
                Path.Combine(Application.streamingAssetsPath, "accessoire"), 1))
            {
                yield return www;
                if (www.error != null)
                {
                    Debug.Log("WWW Download had an error: " + www.error);
                    GameObject.Find("The Analytics").GetComponent<TheAnalytics>().fatalError("Failed to load AssetBundle!" + SystemInfo.deviceName);
                }
                myLoadedAssetBundle = www.assetBundle;
            }

            // The flag is one-shot: it is reset to 0 once the new-character panel has been shown.
            if (PlayerPrefs.GetInt("wantANewPerso") == 1)
            {
                GameObject goNewCharacter = GameObject.Find("Panel Full New Character");
                goNewCharacter.transform.GetChild(0).gameObject.SetActive(true);
                goNewCharacter.transform.GetChild(1).gameObject.SetActive(true);
                PlayerPrefs.SetInt("wantANewPerso", 0);
            }
            else
            {
                GameObject goNewCharacter = GameObject.Find("Panel Full New Character");
                goNewCharacter.GetComponent<Animator>().SetBool("Display", false);
            }
        }

        // Runs after both loads in menu mode, and straight away otherwise, so the bundle fields
        // are set before they are read.
        setGoodPersonnage();

        yield return null;
    }

    /// <summary>
    /// On met le bon personnage en skin.
    /// </summary>
    public void setGoodPersonnage()
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent, so the first character is the
        // default.
        indiceCurrentPerso = PlayerPrefs.GetInt("indicePersonnage");
        setPersonnage();
    }

    /// <summary>
    /// On va changer la texture du personnage ainsi que l'accessoire de tête
    /// </summary>
    private void setPersonnage()
    {
        Texture textureCharacter =null;
        
        // Link carries the texture and accessory between scenes: menu mode writes them, other
        // scenes read them.
        Link link = GameObject.Find("Link").GetComponent<Link>();

        if(link == null)
        {
            Debug.LogError("Le personnage n'est pas load");
            return;
        }

        /* On est pas en mode menu */
        if (goCharacterManager == null)
        {
            textureCharacter = link.textureCharacter;
            objectPersonnage.GetComponent<Renderer>().material.mainTexture = textureCharacter;
        }
        else
        {
            /* Le personnage est dans le bundle */
            string nameThisCharacter = goCharacterManager.GetComponent<CharacterManager>().getName();
            if(myLoadedAssetBundleTexture == null)
            {
                GameObject.Find("The Analytics").GetComponent<TheAnalytics>().fatalError("Failed to get AssetBundle!" + SystemInfo.deviceName);
                return;
            }

            // Bundle assets are named "Texture " plus the character name from CharacterManager.
            textureCharacter = myLoadedAssetBundleTexture.LoadAsset<Texture>("Texture " + nameThisCharacter);


            if (textureCharacter == null)
            {
                Debug.LogError("Texture Personnage Fail : Texture " + PlayerPrefs.GetString(indiceCurrentPerso + "name"));
            }

            link.textureCharacter = textureCharacter;

            objectPersonnage.GetComponent<Renderer>().material.mainTexture = textureCharacter;

            // Indices 7, 9, 10, 11 and every index from 12 up keep the accessory's own texture, so
            // 8 gives true and 12 gives false.
            int indicePerso = PlayerPrefs.GetInt("indicePersonnage");
            /* Casque plus adapter due à la forme de la tête */
            if ( indicePerso == 7 || indicePerso == 9 || indicePerso == 10 || indicePerso == 11 || indicePerso >= 12)
            {
                link.haveTextureCharacter = false;
            }
            else
            {
                link.haveTextureCharacter = true;
            }
        }

        // The current head accessory is captured before anything new is parented, so only that
        // previous child is destroyed.
        GameObject goDestroyCasquette = null;

        if (objectTete.transform.childCount > 0)
        {
            goDestroyCasquette = objectTete.transform.GetChild(0).gameObject;
        }

        GameObject goInstantiate = null;

        // A negative index falls back to entry 4 for the bundle lookup and the switch below.
        if (indiceCurrentPerso < 0)
            indiceCurrentPerso = 4;

        if (goCharacterManager == null)
        {
            if(link.accessoireCharacter != null)
            {
                goInstantiate = link.accessoireCharacter;
            }
            else
            {
                GameObject.Find("The Analytics").GetComponent<TheAnalytics>().fatalError("In Game : Fail to load accessoirCharacter");
            }
        }
        else
        {
            if (myLoadedAssetBundle == null)
            {
                GameObject myUI = GameObject.Find("myUI");
                if (myUI != null)
                {
                    myUI.GetComponent<myUI>().setTextInformation("Failed ! " + Path.Combine(Application.streamingAssetsPath, "accessoire"));
                }
                GameObject.Find("The Analytics").GetComponent<TheAnalytics>().fatalError("Failed to load AssetBundle!");
                return;
            }
            // The accessory is looked up by indiceCurrentPerso in gameobjectCasquePerso; entry 20
            // is the literal name "null".
            goInstantiate = myLoadedAssetBundle.LoadAsset<GameObject>(gameobjectCasquePerso[indiceCurrentPerso]);

            if (goInstantiate == null)
            {
                GameObject.Find("The Analytics").GetComponent<TheAnalytics>().fatalError("Fail instantiate accessoireToInstantiate");
            }

            link.accessoireCharacter = goInstantiate;
        }


        GameObject accessoireInstantiate = null;

        // The switch keys on the accessory name: "null" removes the current accessory without a
        // replacement, and the default case places the new one and may retexture it.
        switch (gameobjectCasquePerso[indiceCurrentPerso])
        {
            case "":
                Debug.LogError("Massif Problème : Le case du perso n'a pas été définis");
                break;
            case "Casque":
                if (goDestroyCasquette != null)
                {
                    Destroy(goDestroyCasquette);
                }

                // Setting the parent keeps the world position, so the local position, rotation and
                // scale are set again afterwards to fit the head.
                accessoireInstantiate = Instantiate(
                    goInstantiate,
                    new Vector3(-0.4613f, 0, -0.0308f),
                    Quaternion.identity);

                accessoireInstantiate.transform.parent = objectTete.transform;
                accessoireInstantiate.transform.localPosition = new Vector3(-0.4613063f, 0f, -0.03080782f);
                accessoireInstantiate.transform.localRotation = Quaternion.Euler(0, 270, 90);
                accessoireInstantiate.transform.localScale = Vector3.one;
                break;
            case "null":
                if (goDestroyCasquette != null)
                {
                    Destroy(goDestroyCasquette);
                }
                break;
            default:
                if (goDestroyCasquette != null)
                {
                    Destroy(goDestroyCasquette);
                }

                accessoireInstantiate = Instantiate(
                   goInstantiate,
                   new Vector3(-0.4613f, 0, -0.0308f),
                   Quaternion.identity);

                // Character 0 never gets its texture on the accessory. Reading .material gives
                // each renderer its own material instance.
                if (link.haveTextureCharacter && indiceCurrentPerso !=0)
                {
                    Renderer[] renderers = accessoireInstantiate.GetComponentsInChildren<Renderer>();
                    foreach(Renderer rendereur in renderers)
                    {
                        rendereur.material.mainTexture = textureCharacter;
                    }
                    

                }

                accessoireInstantiate.transform.parent = objectTete.transform;
                accessoireInstantiate.transform.localPosition = new Vector3(-0.4613063f, 0f, -0.03080782f);
                accessoireInstantiate.transform.localRotation = Quaternion.Euler(0, 270, 90);
                accessoireInstantiate.transform.localScale = Vector3.one;
                break;
        }
    }

    /// <summary>
    /// Unloads the assets in case you changes scene without exiting the app.
    /// </summary>
    public void unloadAssets()
    {
        if (myLoadedAssetBundle != null)
        {
            // Unload(false) frees bundle data but leaves loaded assets alive, so the texture and
            // prefab stored on Link remain usable.
            myLoadedAssetBundle.Unload(false);
        }

        if(myLoadedAssetBundleTexture != null)
        {
            myLoadedAssetBundleTexture.Unload(false);
        }

        GC.Collect();
    }

    /// <summary>
    /// Recupere la couleur du fond principal du background.
    /// </summary>
    /// <returns>La couleur du principal du background.</returns>
    public Color getColorMainBackground(){
		// 0 is both a valid index and the field's value before setGoodPersonnage runs, so the
		// stored index is read again. When it is 0 anyway, nothing changes.
		if (indiceCurrentPerso == 0)
		{
			indiceCurrentPerso = PlayerPrefs.GetInt("indicePersonnage");
		}
		
        // Only -1 is mapped to 0; any other index outside the array's bounds throws
        // IndexOutOfRangeException.
        if (indiceCurrentPerso == -1)
            indiceCurrentPerso = 0;

        return couleurMainBackground[indiceCurrentPerso];
    }

    /// <summary>
    /// Recupere la couleur du fond secondaire qui entoure le fond principal
    /// </summary>
    /// <returns>La couleur du fond secondaire</returns>
    public Color getColorSecondBackground() { 
        // Unlike the main colour, this does not reread PlayerPrefs; it uses whatever index is
        // already set.
        if (indiceCurrentPerso == -1)
            indiceCurrentPerso = 0;

        return couleurSecondBackground[indiceCurrentPerso]; 
    }

    /// <summary>
    /// Recupere la string de la ressource du fond principal.
    /// </summary>
    /// <returns>The string ressource main background.</returns>
    public string getStringRessourceMainBackground()
    {
        if (indiceCurrentPerso == -1)
            indiceCurrentPerso = 0;

        return gameObjectMainBackground[indiceCurrentPerso];
    }

    /// <summary>
    /// Recupere la string de la ressource du fond secondaire
    /// </summary>
    /// <returns>The string ressource second background.</returns>
    public string getStringRessourceSecondBackground() {
        if (indiceCurrentPerso == -1)
            indiceCurrentPerso = 0;

        return gameObjectSecondBackground[indiceCurrentPerso];
    }
}
