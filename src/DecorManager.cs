/*
 * Runs the play field as a grid of cells sized from the main orthographic camera. It picks where
 * the next goal goes, turns the previous goal spot into a brick, places gems and bonuses, and
 * frees cells when bricks are destroyed. grille marks taken cells, bloc records each cell given to
 * a brick, and cell (x, y) is drawn at world (x - largeurGrille / 2, y - hauteurGrille / 2).
 * newBrique reserves the new goal cell at once, and a brick fills it on the next call after a
 * one-second blink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DecorManager : MonoBehaviour {

    /// <summary>
    /// Parent of each placed brick, so changerColorBlock can retexture them all. It is found by
    /// name in Awake after newBrique(true), which places no brick.
    /// </summary>
    private Transform masterBrique;

    public GameObject goBrique;
    public Transform goal;
    public Animator animGoal;

    public Transform diams;
    public Animator animDiams;

    public Transform bonus;
    public Animator animBonus;

    public Animator animCamera;

    public ParticleSystem parcticleExplosionDiams;
    public ParticleSystem parcticleExplosionGoal;
    /// <summary>
    /// An emitter parked at x = -20 counts as free for destroyBloc.
    /// </summary>
    public ParticleSystem[] parcticleExplosionBloc = new ParticleSystem[2];
    public GameObject[] goGoalBonus = new GameObject[4];

    public Texture imgNormalBrick;
    public Texture imgDeathBrick;

    public GameObject goCratereBoc;
    public GameObject tapisRouge;
    public GameObject groundGrey;

    private float widthDecor;
    private float heightDecor;
    private int largeurGrille;
    private int hauteurGrille;
    /// <summary>
    /// true marks a taken cell, such as a brick cell, the current goal cell or the reserved corner.
    /// </summary>
    private bool[,] grille;
    /// <summary>
    /// Entries are never removed here: destroyBlocList clears only the grid cell.
    /// </summary>
    private List<Vector2> bloc = new List<Vector2>();

    private bool diamsAvailable;
    private IEnumerator coroutineHideDiams;

    private bool bonusAvailable;
    private int idSpawnBonus;

    private int probaPlacementProche = 4;

    public Transform txtPlusOne;
    public Animation animTxtPlusOne;

    /// <summary>
    /// Set by changerColorBlock and read by placerBrique when a brick's blink ends.
    /// </summary>
    private bool isBonus = false;

    /// <summary>
    /// Cleared in Awake while PremierPas is still positive. First sets PremierPas to 30 and
    /// DiamsManager.die subtracts each game's score, so bonuses appear once 30 bricks have been
    /// scored across games.
    /// </summary>
    private bool canHaveBonus = true;

    void Awake()
    {
        // widthDecor and heightDecor are the camera's half extents in world units, and the grid
        // gets one cell per unit plus one. Example: size 5 and aspect 0.5625 give widthDecor
        // 2.8125, largeurGrille 6 and hauteurGrille 11.
        widthDecor = Camera.main.orthographicSize * Camera.main.aspect;
        heightDecor = Camera.main.orthographicSize;
        largeurGrille = (int)(2 * widthDecor) + 1;
        hauteurGrille = (int)(2 * heightDecor) + 1;
        grille = new bool[largeurGrille, hauteurGrille];

        for (int x = 0; x < largeurGrille; x++)
        {
            for (int y = 0; y < hauteurGrille; y++)
            {
                grille[x, y] = false;
            }
        }

        //1 case réservée pour le joueur
        grille[0, 0] = true;

        // With debut true only the goal is placed, so this call can run before masterBrique is
        // looked up.
        newBrique(true);

        probaPlacementProche = CharacterSettings.getProbaPlacementProche();

        parcticleExplosionBloc[0].transform.position = new Vector3(-20f,0f,0f);
        parcticleExplosionBloc[1].transform.position = new Vector3(-20f, 0f, 0f);

        masterBrique = GameObject.Find("masterBrick").transform;

        if (PlayerPrefs.GetInt("PremierPas") > 0)
        {
            canHaveBonus = false;
        }

        buildArene();
    }

    void Update()
    {
        // Pressing space places a brick as if the goal had been reached.
        if (Input.GetKeyDown("space"))
        {
            newBrique();
        }
    }

    /// <summary>
    /// Dresses the scene for the saved arena index. Arena 1 adds the red carpet and a grey tint,
    /// and arena 3 adds the grey ground. Arenas 2 and 3 get their own texture tiling and a white
    /// tint, while arena 0 keeps the material's tint. The first child of each building anchor is
    /// replaced by the prefab from Link, and for arenas 2 and 3 that prefab's two children are
    /// pushed out to 0.6 of the half width on each side.
    /// </summary>
    private void buildArene()
    {
        Link theLink = GameObject.Find("Link").GetComponent<Link>();

        GameObject.Find("Arene").GetComponent<Renderer>().material.mainTexture = theLink.textureGround;

        int indiceArene = PlayerPrefs.GetInt("Arene");

        if (indiceArene == 1)
        {
            // The x scale follows widthDecor, so the strip grows with the screen aspect.
            GameObject goTapis = Instantiate(tapisRouge, new Vector3(0f, - 0.36f, 0.085f), Quaternion.identity);
            goTapis.transform.localScale = new Vector3(widthDecor * 0.2f, 1f,1f);
        }
        else
        {
            tapisRouge = null;
        }

        if (indiceArene == 3)
        {
            GameObject goGround = Instantiate(groundGrey, new Vector3(0f, -0.36f, 0.085f), Quaternion.identity);
            goGround.transform.localScale = new Vector3(widthDecor * 0.2f, 1f, 1f);
        }
        else
        {
            groundGrey = null;
        }

        if (indiceArene == 2)
        {
            GameObject.Find("Arene").GetComponent<Renderer>().material.mainTextureScale = new Vector2(3,4);
        }
        else if (indiceArene == 3)
        {
            GameObject.Find("Arene").GetComponent<Renderer>().material.mainTextureScale = new Vector2(12,15);
        }

        if (indiceArene == 1)
        {
            GameObject.Find("Arene").GetComponent<Renderer>().material.color = Color.grey;
        }
        else if (indiceArene != 0)
        {
            GameObject.Find("Arene").GetComponent<Renderer>().material.color = Color.white;
        }

        GameObject positionHaut = GameObject.Find("Position Haut");
        GameObject positionBas = GameObject.Find("Position Bas");

        Destroy(positionHaut.transform.GetChild(0).gameObject);
        Destroy(positionBas.transform.GetChild(0).gameObject);

        GameObject go = Instantiate(theLink.goUpBuilding, positionHaut.transform.position,positionHaut.transform.rotation);
        go.transform.SetParent(positionHaut.transform);
        go.transform.localScale = Vector3.one;

        if (indiceArene == 2 || indiceArene == 3)
        {
            go.transform.GetChild(0).localPosition = new Vector3(- widthDecor * 0.6f, go.transform.GetChild(0).localPosition.y, go.transform.GetChild(0).localPosition.z);
            go.transform.GetChild(1).localPosition = new Vector3(widthDecor * 0.6f, go.transform.GetChild(1).localPosition.y, go.transform.GetChild(1).localPosition.z);
        }

        go = Instantiate(theLink.goDownBuilding, positionBas.transform.position, positionBas.transform.rotation);
        go.transform.SetParent(positionBas.transform);
        go.transform.localScale = Vector3.one;

        if (indiceArene == 2 || indiceArene == 3)
        {
            go.transform.GetChild(0).localPosition = new Vector3(- widthDecor * 0.6f, go.transform.GetChild(0).localPosition.y, go.transform.GetChild(0).localPosition.z);
            go.transform.GetChild(1).localPosition = new Vector3(widthDecor * 0.6f, go.transform.GetChild(1).localPosition.y, go.transform.GetChild(1).localPosition.z);
        }
    }

    ///<summary>
    ///Cherche une case sans bloc, la valide et en génère un après validation.
    ///</summary>
    public void newBrique(bool debut = false)
    {
        Vector2 pos = new Vector2();

        bool notActive = false;
        int x = 0;
        int y = 0;

        // Tries 1 to 19 need a free cell that passes isBlockInaccessible, and tries 20 to 30
        // accept any free cell. Try 31 takes whatever was drawn and logs an error, so the loop
        // always ends.
        int debugInfinity = 0;
        while (!notActive)
        {
            debugInfinity++;

            // Integer Random.Range excludes its upper bound. x runs from 1 to largeurGrille - 2
            // and y from 1 to hauteurGrille - 3, so isBlockInaccessible always sees an inner cell
            // here.
            x = Random.Range(1, largeurGrille - 1);
            y = Random.Range(1, hauteurGrille - 2);

            if (debugInfinity < 20)
            {
                if (!grille[x, y] && isBlockInaccessible(x, y))
                {
                    notActive = true;
                }
            }
            else if (debugInfinity > 30)
            {
                notActive = true;
                Debug.LogError("Boucle Infini : " + x + " | " + y);
            }
            else if (!grille[x, y])
            {
                notActive = true;
            }
        }

        
        // Example: with largeurGrille 6 and hauteurGrille 11, cell (2, 7) maps to world (-1, 2).
        pos.x = x - (largeurGrille / 2);
        pos.y = y - (hauteurGrille / 2);
        

        bloc.Add(new Vector2(x, y));
        grille[x, y] = true;
        // The brick goes where the goal was, before the goal moves to the new cell. On the first
        // call there is no earlier goal to turn into a brick.
        if (!debut)
        {
            StartCoroutine(placerBrique(goal.position));
        }
        goal.position = new Vector3(pos.x, pos.y, 0f);
        animGoal.SetTrigger("PopIn");
    }
    public void newBriqueTest(bool debut = false,int parX=0,int parY=0)
    {
        // Works like newBrique on the given cell, with no range, free-cell or neighbour check.
        Vector2 pos = new Vector2();

        int x = parX;
        int y = parY;

        pos.x = x - (largeurGrille / 2);
        pos.y = y - (hauteurGrille / 2);


        bloc.Add(new Vector2(x, y));
        grille[x, y] = true;
        if (!debut)
        {
            StartCoroutine(placerBrique(goal.position));
        }
        goal.position = new Vector3(pos.x, pos.y, 0f);
        animGoal.SetTrigger("PopIn");
    }

    private IEnumerator placerBrique(Vector3 position)
    {
        // Before its collider turns on, the brick blinks: hidden at first, shown at 0.2 s, hidden
        // at 0.4 s, shown from 0.6 s, and solid after 1 s.
        GameObject brique = Instantiate(goBrique, position, Quaternion.identity);

        //plusOne
        position = new Vector3(position.x, position.y, -0.5f);
        // position now carries z = -0.5 so the +1 text sits in front, and the final check compares
        // against this value.
        txtPlusOne.position = position;
        animTxtPlusOne.Play("GoalAchievePlusOne");

        brique.transform.SetParent(masterBrique);
        
        BoxCollider2D collider = brique.GetComponent<BoxCollider2D>();
        collider.enabled = false;
        brique.SetActive(false);

        //Particule
        parcticleExplosionGoal.transform.position = brique.transform.position;
        parcticleExplosionGoal.Play();

        yield return new WaitForSeconds(0.2f);
        brique.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        brique.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        brique.SetActive(true);
        yield return new WaitForSeconds(0.4f);

        //changement du random de la brique
        if (isBonus)
        {
            brique.GetComponentInChildren<Renderer>().material.mainTexture = imgDeathBrick;
        }

        brique.SetActive(true);
        
        collider.enabled = true;

        // The text is parked off screen only if no later brick has moved it in the meantime, so a
        // newer +1 stays visible.
        if (Vector3.Distance(txtPlusOne.position, position) < 0.1f)
        {
            txtPlusOne.position = new Vector3(-100f, 0f, -0.5f);
        }
    }

    /// <summary>
    /// Scores the eight neighbours, 2 for each taken side and 1 for each taken corner, and accepts
    /// the cell when the total is below 5. An edge cell scores 35 and a taken cell is refused at
    /// once. Example: two taken sides give 4 and pass, adding a corner gives 5 and fails. An
    /// accepted cell is marked taken.
    /// </summary>
    private bool isBlockInaccessible(int x, int y)
    {
        int nbBlockAround = 0;

        if (x > 0 && y > 0 && x < largeurGrille - 1 && y < hauteurGrille - 1)
        {
            if (grille[x, y])
            {
                return false;
            }
            if (grille[x + 1, y])
            {
                nbBlockAround = nbBlockAround + 2;
            }
            if (grille[x - 1, y])
            {
                nbBlockAround = nbBlockAround + 2;
            }
            if (grille[x, y + 1])
            {
                nbBlockAround = nbBlockAround + 2;
            }
            if (grille[x, y - 1])
            {
                nbBlockAround = nbBlockAround + 2;
            }

            if (grille[x + 1, y + 1])
            {
                nbBlockAround = nbBlockAround + 1;
            }
            if (grille[x - 1, y - 1])
            {
                nbBlockAround = nbBlockAround + 1;
            }
            if (grille[x - 1, y + 1])
            {
                nbBlockAround = nbBlockAround + 1;
            }
            if (grille[x + 1, y - 1])
            {
                nbBlockAround = nbBlockAround + 1;
            }
        }
        else
        {
            nbBlockAround = 35;
        }

        if (nbBlockAround < 5)
        {
            //temporaire
            grille[x, y] = true;
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Picks a random recorded brick cell and one random direction, and returns that neighbour if
    /// isBlockInaccessible accepts it, which also marks the neighbour taken. It needs more than two
    /// entries in bloc. Otherwise, or when the neighbour is refused, it returns Vector2.zero, the
    /// same value as the reserved corner cell.
    /// </summary>
    private Vector2 findBlockNextTo()
    {
        Vector2 findPos = Vector2.zero;
        if (bloc.Count > 2)
        {
            int indice = Random.Range(0, bloc.Count);
            int x = (int)bloc[indice].x;
            int y = (int)bloc[indice].y;

            int randomCount = Random.Range(0, 4);
            switch (randomCount)
            {
                case 0:
                    if (y < hauteurGrille - 1 && isBlockInaccessible(x, y + 1))
                    {
                        findPos = new Vector2(x, y + 1);
                        break;
                    }
                    break;

                case 1:
                    if (y > 0 && isBlockInaccessible(x, y - 1))
                    {
                        findPos = new Vector2(x, y - 1);
                        break;
                    }
                    break;

                case 2:
                    if (x < largeurGrille - 1 && isBlockInaccessible(x + 1, y))
                    {
                        findPos = new Vector2(x + 1, y);
                        break;
                    }
                    break;

                case 3:
                    if (x > 0 && isBlockInaccessible(x - 1, y))
                    {
                        findPos = new Vector2(x - 1, y);
                        break;
                    }
                    break;


            }


            
        }
        else
        {
            Debug.LogError("Nombre de bloc inférieur à 2 !");
        }

        return findPos;
    }


    ///<summary>
    ///Décide ou non d'apparaitre les diamants et fait en sorte qu'on en est qu'un de présent
    ///</summary>
    public void spawnDiams()
    {
        // Random.Range(0, 4) yields 0 to 3, so when no gem is showing, a gem appears one time in
        // four.
        if (!diamsAvailable && Random.Range(0,4)==0)
        {
            //spawn de Diams
            newDiams();
        }
    }

    private void newDiams()
    {
        bool notActive = false;
        int x = 0;
        int y = 0;

        // Up to nine draws must pass isBlockInaccessible, and the tenth takes its cell unchecked.
        // The gem's cell stays free in grille, so a brick may later be placed there.
        int debugInfinity = 0;

        while (!notActive)
        {
            debugInfinity++;

            x = Random.Range(1, largeurGrille-1);
            y = Random.Range(1, hauteurGrille-2);

            if (debugInfinity < 10)
            {
                if (isBlockInaccessible(x, y))
                {
                    notActive = true;
                    // The check marks the free cell as a brick; no brick goes there, so it is freed.
                    grille[x, y] = false;
                }
            }
            else
            {
                notActive = true;
            }
        }

        diams.position = new Vector3(x - (largeurGrille / 2), y - (hauteurGrille / 2), 0.08f);
        animDiams.SetTrigger("PopIn");
        diamsAvailable = true;

        // A new gem restarts the 5 s timer, so an earlier gem's timer cannot hide this one.
        if (coroutineHideDiams != null)
        {
            StopCoroutine(coroutineHideDiams);
        }

        coroutineHideDiams = waitForHideDiams();
        StartCoroutine(coroutineHideDiams);
    }

    private IEnumerator waitForHideDiams()
    {
        yield return new WaitForSeconds(5f);
        hideDiams();
    }
    public void hideDiams()
    {
        // (-50, -50) is the off-field hidden spot. Clearing diamsAvailable lets spawnDiams roll
        // again.
        diams.position = new Vector3(- 50f, -50f, 0.08f);
        diamsAvailable = false;
    }
    public void diamsExplode()
    {
        // Plays the burst where the gem stands but leaves the gem and diamsAvailable unchanged.
        parcticleExplosionDiams.transform.position = diams.transform.position;
        parcticleExplosionDiams.Play();
    }

    ///<summary>
    ///Décide ou non d'apparaitre un bonus et fait en sorte qu'on en est qu'un de présent
    ///</summary>
    public void spawnBonus(int currentBonus)
    {
        // A bonus needs none already on the field, currentBonus at 0 and canHaveBonus set. It then
        // appears one time in four, or every time when CharacterSettings.test is set.
        if (!bonusAvailable && currentBonus == 0 && canHaveBonus)
        {
            if (Random.Range(0, 4) == 0 || CharacterSettings.test)
            {
                //spawn de bonus
                newBonus(currentBonus);
            }
        }
    }
    private void newBonus(int currentBonus)
    {

        // 1. Shield
        // 2. 1 + 10
        // 3. Bomb
        // 4. Jetpack

        bool notActive = false;
        int x = 0;
        int y = 0;

        // The cell is chosen the same way as in newDiams.
        int debugInfinity = 0;

        while (!notActive)
        {
            debugInfinity++;

            x = Random.Range(1, largeurGrille-1);
            y = Random.Range(1, hauteurGrille-2);

            if (debugInfinity < 10)
            {
                if (isBlockInaccessible(x, y))
                {
                    notActive = true;
                    // The check marks the free cell as a brick; no brick goes there, so it is freed.
                    grille[x, y] = false;
                }
            }
            else
            {
                notActive = true;
            }
        }

        bonus.position = new Vector3(x - (largeurGrille / 2), y - (hauteurGrille / 2), 0.08f);
        animBonus.SetTrigger("PopIn");
        bonusAvailable = true;
        //Nombre de 1 à 4
        if (currentBonus == 0)
        {
            idSpawnBonus = Random.Range(1, 5);
        }
        else
        {
            idSpawnBonus = currentBonus;
        }

        displayGoalBonus(idSpawnBonus);
    }

    /// <summary>
    /// Returns the id of the bonus just removed so the caller can apply it, and lets spawnBonus
    /// roll again.
    /// </summary>
    public int hideBonus()
    {
        bonus.position = new Vector3(-50f, -50f, 0.08f);
        bonusAvailable = false;
        return idSpawnBonus;
    }

    ///<summary>
    ///Effet loup qui veut bien symbolisé la notion de destruction
    ///</summary>
    public void destroyBloc(GameObject theBloc)
    {
        // theBloc's position is read after the Destroy call below, which works because Unity
        // destroys the object only at the end of the frame.
        animCamera.SetTrigger("Vibre");

        if (!destroyBlocList(theBloc.transform.position.x, theBloc.transform.position.y))
        {
            Debug.LogError("Echec block list !");
        }

        Instantiate(goCratereBoc, theBloc.transform.position, Quaternion.identity);
        Destroy(theBloc);


        // Emitter 0 is used when it is parked. Otherwise emitter 1 is moved and restarted, even
        // while it is still playing.
        if (parcticleExplosionBloc[0].transform.position.x == -20f)
        {
            parcticleExplosionBloc[0].transform.position = theBloc.transform.position;
            parcticleExplosionBloc[0].Play();
            StartCoroutine(hideExplosion(parcticleExplosionBloc[0].transform));
        }
        else
        {
            parcticleExplosionBloc[1].transform.position = theBloc.transform.position;
            parcticleExplosionBloc[1].Play();
            StartCoroutine(hideExplosion(parcticleExplosionBloc[1].transform));
        }
    }

    private IEnumerator hideExplosion(Transform go)
    {
        // Parking the emitter again after 0.3 s marks it free.
        yield return new WaitForSeconds(0.3f);
        go.position = new Vector3(-20f, 0f, 0f);
        yield return null;
    }

    ///<summary>
    ///Fonction assez coûteuse, qui permet de retrouver quel bloc nous avons en trouvant le block le plus près
    ///</summary>
    private bool destroyBlocList(float x, float y)
    {
        // Converts world coordinates back to grid ones by adding the same integer offsets used in
        // newBrique, then looks for an exact match. Exact matching works because bricks sit at
        // goal positions, which are whole numbers. Example: world (-1, 2) with offsets 3 and 5
        // gives cell (2, 7).
        x = x + (largeurGrille / 2);
        y = y + (hauteurGrille / 2);
        for (int i = 0; i < bloc.Count; i++)
        {
            if (x == (int)bloc[i].x)
            {
                if (y == (int)bloc[i].y)
                {
                    grille[(int)bloc[i].x, (int)bloc[i].y] = false;
                    return true;
                }
            }
        }
        return false;
    }

    public void changerColorBlock(bool oui)
    {
        // GetComponentsInChildren without includeInactive skips bricks hidden mid-blink.
        // placerBrique covers those by reading isBonus when their blink ends.
        Renderer[] renderers = masterBrique.GetComponentsInChildren<Renderer>();

        foreach (Renderer rend in renderers)
        {
            if (oui == true)
            {
                rend.material.mainTexture = imgDeathBrick;
            }
            else
            {
                rend.material.mainTexture = imgNormalBrick;
            }
        }

        isBonus = oui;
    }

    private void displayGoalBonus(int indice)
    {
        // Shows the marker matching the bonus id, so indice must lie between 1 and 4 to select
        // goGoalBonus[0] to [3].
        foreach (GameObject go in goGoalBonus)
        {
            go.SetActive(false);
        }

        goGoalBonus[indice-1].SetActive(true);
    }
}
