/*
 * Runs a three-dimensional falling-block game on a grid of x and z from 1 to 10, with rows counted
 * downward from the top (row = 19 - y), and keeps placed cubes in the nested map array. Each
 * frame, Update spawns pieces, lowers the controlled piece on a level-based timer and passes input
 * to controlpiece, which moves and rotates the piece relative to the quadrant that controlcamera
 * works out from the orbiting camera. blockcollisioncheck, blockcollision and rotate undo moves
 * that end in filled map cells, while updatepreview drops a ghost copy to show where the piece
 * will land. placeblock copies each cube into the map, clears lines in easy mode or whole layers
 * in hard mode, and updates lines, level and points. Main must build the map before getmapcell and
 * setmapcell are used, and resetgame starts a round.
 */
using UnityEngine;

[System.Serializable]
public class gamelogicscript : MonoBehaviour
{
    /// <summary>
    /// Display names for the seven piece IDs 0 to 6; the three prefab arrays below use the same IDs
    /// as indexes.
    /// </summary>
    public string[] blocks = new string[]{"Line", "L", "RL", "Square", "S", "T", "RS"};
    /// <summary>
    /// Prefab used for the controlled piece and for the next and swap previews, indexed by piece
    /// ID.
    /// </summary>
    public GameObject[] blockpieces = new GameObject[7];
    /// <summary>
    /// Prefab copied once per cube of a piece in placeblock; these copies are what the map holds
    /// and what line clears destroy and shift down.
    /// </summary>
    public GameObject[] smallpieces = new GameObject[7];
    /// <summary>
    /// Prefab for the ghost copy that updatepreview lowers to the landing position.
    /// </summary>
    public GameObject[] alphapieces = new GameObject[7];
    /// <summary>
    /// Counts up on every active frame and is reset only by Update's own spawn, so a new block
    /// appears once no block is controlled and more than one second has passed since that spawn.
    /// </summary>
    public float blockspawntimer;
    /// <summary>
    /// The piece being steered; Update treats a destroyed or null reference as having no piece and
    /// spawns another.
    /// </summary>
    public GameObject currentcontrollingblock;
    public Transform currentcontrollingblocktransform;
    /// <summary>
    /// Time since the controlled piece last stepped down one unit, compared in Update against the
    /// level-based drop interval.
    /// </summary>
    public float movedownpeicetimer;
    /// <summary>
    /// Filled by GetComponentsInChildren, which returns the piece root's own Transform as well as
    /// its cubes, so every grid test here also checks the root.
    /// </summary>
    public Component[] currentblockschildren;
    /// <summary>
    /// Piece ID of the controlled block; it picks the smallpieces and alphapieces prefabs and is
    /// the ID that goes into hold on a swap.
    /// </summary>
    public int currentcontrolblockID;
    /// <summary>
    /// Nested arrays indexed map[x][row][z], built by Main for x 1 to 10, rows 0 to 20 and z 1 to
    /// 11; a cell holds 0 when empty or else a placed cube GameObject.
    /// </summary>
    public UnityScript.Lang.Array map = new UnityScript.Lang.Array();
    /// <summary>
    /// True while the piece falls on the timer; false once it rests on something, which starts the
    /// lock countdown in Update.
    /// </summary>
    public bool droppingblock = true;
    /// <summary>
    /// Seconds the piece has rested; above 1.5 it is placed, and rotate sets it back to 0 so
    /// turning on the ground delays the lock.
    /// </summary>
    public float placetimer;
    /// <summary>
    /// Turns made while resting; above 9 the piece locks even if placetimer has not run out,
    /// because each turn restarts placetimer.
    /// </summary>
    public int rotatationsonground;
    /// <summary>
    /// Ghost instance rebuilt by updatepreview; droppiece moves the real piece to its position.
    /// </summary>
    public GameObject currentpreviewblock;
    /// <summary>
    /// One timer shared by the four move buttons: a new press or a release sets it to 0, and
    /// holding past 0.2 s repeats the move.
    /// </summary>
    public float holddowncontroltimer;
    /// <summary>
    /// Camera rig that controlcamera orbits; the next and swap previews are parented to its
    /// Transform.
    /// </summary>
    public Transform cameraobject;
    public Transform cameratransform;
    public GameObject cameramain;
    /// <summary>
    /// Quadrant 1 to 4, set each frame by controlcamera; controlpiece and blockcollision use it to
    /// turn view-relative buttons into world x and z steps.
    /// </summary>
    public int camerarotation = 1;
    /// <summary>
    /// Piece ID that spawnblock will create next, shown by nextblockpreviewobject.
    /// </summary>
    public int nextblock;
    public GameObject nextblockpreviewobject;
    public GameObject swapblockpreviewobject;
    public int currentlevel = 1;
    /// <summary>
    /// Counts lines toward the next level rather than all lines, since placeblock subtracts 10 ×
    /// level on each level-up.
    /// </summary>
    public int linescleared;
    public GUIText linesclearedtext;
    public int currentpoints;
    public GUIText pointstext;
    /// <summary>
    /// Base points indexed by the lines cleared in one placement (0 to 8), multiplied by the level
    /// in placeblock; for example 2 lines at level 3 give 100 × 3 = 300.
    /// </summary>
    public int[] pointslist = new int[]{0, 40, 100, 300, 1200, 2400, 4800, 9600, 19200};
    /// <summary>
    /// Held piece ID, or -1 while nothing is held, which sends swappiece into its first-swap
    /// branch.
    /// </summary>
    public int swappedpiece = -1;
    /// <summary>
    /// Set by a swap and cleared by placeblock, so a piece can be swapped only once before it is
    /// placed.
    /// </summary>
    public bool swappedthisturn;
    /// <summary>
    /// True only inside swappiece's exchange branch, so that spawnblock keeps the current next
    /// preview.
    /// </summary>
    public bool swappingpiece;
    public bool paused;
    /// <summary>
    /// While true, Update skips all play logic, including the spawn timer.
    /// </summary>
    public bool inmenu = true;
    /// <summary>
    /// Picks the clear rule in placeblock: "easy" clears lines, "hard" clears full layers, and any
    /// other value clears nothing.
    /// </summary>
    public string currentmode = "easy";
    /// <summary>
    /// Game-over state, raised by the support check in Update and played out as a falling text
    /// before the menu returns.
    /// </summary>
    public bool finishgame;
    public Transform gameovertexttransform;
    /// <summary>
    /// Seconds the game-over text has rested at height 0.5.
    /// </summary>
    public float gameovertimer;

    public virtual void Start()
    {
    }
    
    public virtual void resetgame()
    {
        //this is used at the beginning, and for a reset if player looses.
        blockspawntimer = 0;
        movedownpeicetimer = 0;
        placetimer = 0;
        // This starting pose lies outside all three position boxes in controlcamera, so the
        // quadrant starts at 1.
        cameraobject.position = new Vector3(-14.9424F, 14.69186F, 3.324522F);
        cameraobject.eulerAngles = new Vector3(17.98663F, 85.40958F, 0);
        camerarotation = 1;
        // The first roll is the piece spawned now and the second, after spawnblock, becomes the
        // next piece; the preview has to come after spawnblock because it copies the new piece's
        // rotation.
        nextblock = Random.Range(0, 7);
        spawnblock();
        nextblock = Random.Range(0, 7);
        cameratransform = (Transform) cameraobject.GetComponent(typeof(Transform));
        nextblockpreviewobject = (GameObject) Instantiate(blockpieces[nextblock], new Vector3(0, 0, 0), currentcontrollingblocktransform.rotation);
        Transform previewtransform = (Transform) nextblockpreviewobject.GetComponent(typeof(Transform));
        // Parenting to the camera keeps the preview in the same place on screen while the camera
        // orbits; Translate in camera space puts it 9.5 right, 4 up and 18 ahead, and LookAt turns
        // it toward the camera.
        previewtransform.parent = cameratransform;
        previewtransform.position = cameratransform.position;
        previewtransform.Translate(9.5F, 4, 18, cameratransform);
        previewtransform.LookAt(cameraobject);
        // Level, lines and points start over here, but the map is not cleared in this method;
        // resetmap does that when a game over finishes.
        currentlevel = 1;
        linescleared = 0;
        currentpoints = 0;
        finishgame = false;
        gameovertimer = 0;
    }
    
    public virtual void Update()
    {
        // Game-over sequence: the text sinks 0.25 units per second and stops at height 0.5, and
        // after it has rested there for more than 2 seconds the board is wiped and the menu
        // returns.
        if (finishgame)
        {
            paused = false;
            Vector3 textposition = gameovertexttransform.position;
            textposition.y = gameovertexttransform.position.y - 0.25F * Time.deltaTime;
            gameovertexttransform.position = textposition;
            // The clamp sets the height to exactly 0.5, which lets the equality test below match.
            if (gameovertexttransform.position.y < 0.5F)
            {
                textposition = gameovertexttransform.position;
                textposition.y = 0.5F;
                gameovertexttransform.position = textposition;
            }
            if (gameovertexttransform.position.y == 0.5F)
            {
                gameovertimer += Time.deltaTime;
                if (gameovertimer > 2)
                {
                    gameovertimer = 0;
                    resetmap();
                    paused = false;
                    inmenu = true;
                    finishgame = false;
                    // Puts the text back up at 1.03, above the resting height, before returning to
                    // the menu.
                    textposition = gameovertexttransform.position;
                    textposition.y = 1.03F;
                    gameovertexttransform.position = textposition;
                    // Every piece object is destroyed, so no piece, ghost or preview stays in the
                    // scene while the menu shows.
                    if (currentcontrollingblock)
                        Destroy(currentcontrollingblock);
                    if (nextblockpreviewobject)
                        Destroy(nextblockpreviewobject);
                    if (swapblockpreviewobject)
                        Destroy(swapblockpreviewobject);
                    if (currentpreviewblock)
                        Destroy(currentpreviewblock);
                }
            }
        }
        else
        {
            if (paused)
                return;
            if (inmenu)
                return;
            blockspawntimer += Time.deltaTime;
            // A spawn needs both an empty slot and more than a second on the timer; a piece placed
            // less than a second after its spawn delays the next one.
            if (blockspawntimer > 1)
            {
                if (!currentcontrollingblock)
                {
                    // spawnblock uses up nextblock and removes the old next preview, so a new next
                    // piece is rolled and its preview rebuilt right after.
                    spawnblock();
                    blockspawntimer = 0;
                    nextblock = Random.Range(0, 7);
                    cameratransform = (Transform) cameraobject.GetComponent(typeof(Transform));
                    nextblockpreviewobject = (GameObject) Instantiate(blockpieces[nextblock], new Vector3(0, 0, 0), currentcontrollingblocktransform.rotation);
                    Transform previewtransform = (Transform) nextblockpreviewobject.GetComponent(typeof(Transform));
                    previewtransform.parent = cameratransform;
                    previewtransform.position = cameratransform.position;
                    previewtransform.Translate(9.5F, 4, 18, cameratransform);
                    previewtransform.LookAt(cameraobject);
                }
            }
            
            if (currentcontrollingblock)
            {
                // While falling, the lock timer stays at 0 and the ghost is refreshed every frame.
                if (droppingblock)
                {
                    placetimer = 0;
                    updatepreview();
                    movedownpeicetimer += Time.deltaTime;
                    // The drop interval shrinks by 0.05 s per level: level 1 waits 0.5 s and level
                    // 9 waits 0.1 s, while holding Soft Drop forces 0.05 s.
                    float droptime = (11 - currentlevel) * 0.05F;
                    if (Input.GetButton("Soft Drop"))
                        droptime = 0.05F;
                    if (movedownpeicetimer > droptime)
                    {
                        movedownpeicetimer = 0;
                        // One unit down is one row further, since row = 19 - y;
                        // blockcollisioncheck then moves the piece back up if it entered a filled
                        // cell.
                        currentcontrollingblocktransform.position -= new Vector3(0, 1, 0);
                        blockcollisioncheck();
                    }
                }
                else
                {
                    placetimer += Time.deltaTime;
                    // Locks after 1.5 s of rest, or at once after the tenth turn on the ground.
                    if (placetimer > 1.5F || rotatationsonground > 9)
                    {
                        placetimer = 0;
                        rotatationsonground = 0;
                        placeblock();
                        droppingblock = true;
                    }
                    
                    // Checks whether the resting piece still has support by looking, for each
                    // transform, at the cell one row below (row + 1, because rows count downward);
                    // transforms already in the bottom row 20 are skipped.
                    int freecells = 0;
                    foreach (Transform child in currentblockschildren)
                    {
                        float x = child.position.x;
                        float row = 20 - child.position.y - 1;
                        float z = child.position.z;
                        z = Mathf.Round(z);
                        child.position = new Vector3(child.position.x, child.position.y, z);
                        x = Mathf.Round(x);
                        child.position = new Vector3(x, child.position.y, child.position.z);
                        row = Mathf.Round(row);
                        if (row + 1 >= 21)
                            continue;
                        
                        object below = getmapcell(x, row + 1, z);
                        // Below the top, an empty cell underneath counts as free; at row 0 or
                        // above, a filled cell underneath means the stack has reached the top and
                        // the game ends.
                        if (row > 0)
                        {
                            if (object.Equals(below, 0) || below == null)
                                freecells++;
                        }
                        else if (!object.Equals(below, 0) && below != null)
                            finishgame = true;
                    }
                    
                    // More than 3 unsupported transforms means the piece has been slid off its
                    // ledge, so it falls again and any game over flagged in this frame is
                    // cancelled.
                    if (freecells > 3)
                    {
                        finishgame = false;
                        placetimer = 0;
                        droppingblock = true;
                    }
                }
                
                // controlpiece runs on every frame while a piece exists, whether it is falling or
                // resting.
                controlpiece();
            }
            
            if (Input.GetButtonDown("Swap"))
                if (!swappedthisturn)
                    swappiece();
            controlcamera();
            // Spins the next preview 50 degrees per second about its local y axis and zeroes x and
            // z, so it turns level whatever tilt LookAt gave it.
            if (nextblockpreviewobject)
            {
                Transform nexttransform = (Transform) nextblockpreviewobject.GetComponent(typeof(Transform));
                Vector3 angles = nexttransform.localEulerAngles;
                angles.z = 0;
                nexttransform.localEulerAngles = angles;
                angles = nexttransform.localEulerAngles;
                angles.x = 0;
                nexttransform.localEulerAngles = angles;
                angles = nexttransform.localEulerAngles;
                angles.y = nexttransform.localEulerAngles.y + 50 * Time.deltaTime;
                nexttransform.localEulerAngles = angles;
            }
            
            if (swapblockpreviewobject)
            {
                Transform swaptransform = (Transform) swapblockpreviewobject.GetComponent(typeof(Transform));
                Vector3 angles = swaptransform.localEulerAngles;
                angles.z = 0;
                swaptransform.localEulerAngles = angles;
                angles = swaptransform.localEulerAngles;
                angles.x = 0;
                swaptransform.localEulerAngles = angles;
                angles = swaptransform.localEulerAngles;
                angles.y = swaptransform.localEulerAngles.y + 50 * Time.deltaTime;
                swaptransform.localEulerAngles = angles;
            }
        }
    }
    
    /// <summary>
    /// Creates the piece with ID nextblock at (5, 19.5, 5) with no rotation, caches its transforms
    /// and builds its ghost; it does not roll a new nextblock, so callers do that.
    /// </summary>
    public virtual void spawnblock()
    {
        // The next preview shows the piece being spawned, so it is removed, except during an
        // exchange swap, where nextblock briefly holds the held piece and the real next preview
        // has to stay.
        if (nextblockpreviewobject)
            if (!swappingpiece)
                Destroy(nextblockpreviewobject);
        // The ID is stored before the ghost is built, so updatepreview and later placeblock pick
        // the prefabs that match this piece.
        currentcontrolblockID = nextblock;
        currentcontrollingblock = (GameObject) Instantiate(blockpieces[nextblock], new Vector3(5, 19.5F, 5), Quaternion.identity);
        currentcontrollingblocktransform = (Transform) currentcontrollingblock.GetComponent(typeof(Transform));
        // Piece ID 1 starts half a turn around y from the other pieces.
        if (nextblock == 1)
            currentcontrollingblocktransform.Rotate(0, 180, 0);
        // The transform list is cached once per spawn; moves and turns change the positions of
        // these transforms, not the list.
        currentblockschildren = currentcontrollingblock.GetComponentsInChildren(typeof(Transform));
        updatepreview();
        droppingblock = true;
    }
    
    /// <summary>
    /// Applies one frame of input to the controlled piece in a fixed order: moves, held repeats,
    /// turns, wall clamping, snapping, collision undo, ghost refresh and hard drop.
    /// </summary>
    public virtual void controlpiece()
    {
        string direction = null;
        // Moves map the camera quadrant to a world axis: in quadrant 1, Left is +z, Right is -z,
        // Forward is -x and Back is +x, and each later quadrant turns this mapping by a quarter
        // turn.
        if (Input.GetButtonDown("Left"))
        {
            if (camerarotation == 1)
                currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
            else if (camerarotation == 2)
                currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
            else if (camerarotation == 3)
                currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
            else if (camerarotation == 4)
                currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
            // Only the last move of the frame is remembered, and blockcollision undoes just that
            // one step.
            direction = "left";
            holddowncontroltimer = 0;
        }
        
        if (Input.GetButtonDown("Right"))
        {
            if (camerarotation == 1)
                currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
            else if (camerarotation == 2)
                currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
            else if (camerarotation == 3)
                currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
            else if (camerarotation == 4)
                currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
            direction = "right";
            holddowncontroltimer = 0;
        }
        
        if (Input.GetButtonDown("Forward"))
        {
            if (camerarotation == 1)
                currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
            else if (camerarotation == 2)
                currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
            else if (camerarotation == 3)
                currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
            else if (camerarotation == 4)
                currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
            direction = "forward";
            holddowncontroltimer = 0;
        }
        
        if (Input.GetButtonDown("Back"))
        {
            if (camerarotation == 1)
                currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
            else if (camerarotation == 2)
                currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
            else if (camerarotation == 3)
                currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
            else if (camerarotation == 4)
                currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
            direction = "back";
            holddowncontroltimer = 0;
        }
        
        // Held buttons add to the shared timer and repeat their move each time it passes 0.2 s.
        if (Input.GetButton("Left"))
        {
            holddowncontroltimer += Time.deltaTime;
            if (holddowncontroltimer > 0.2F)
            {
                if (camerarotation == 1)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
                else if (camerarotation == 2)
                    currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
                else if (camerarotation == 3)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
                else if (camerarotation == 4)
                    currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
                direction = "left";
                holddowncontroltimer = 0;
            }
        }
        
        if (Input.GetButton("Right"))
        {
            holddowncontroltimer += Time.deltaTime;
            if (holddowncontroltimer > 0.2F)
            {
                if (camerarotation == 1)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
                else if (camerarotation == 2)
                    currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
                else if (camerarotation == 3)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
                else if (camerarotation == 4)
                    currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
                direction = "right";
                holddowncontroltimer = 0;
            }
        }
        
        if (Input.GetButton("Forward"))
        {
            holddowncontroltimer += Time.deltaTime;
            if (holddowncontroltimer > 0.2F)
            {
                if (camerarotation == 1)
                    currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
                else if (camerarotation == 2)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
                else if (camerarotation == 3)
                    currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
                else if (camerarotation == 4)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
                direction = "forward";
                holddowncontroltimer = 0;
            }
        }
        
        if (Input.GetButton("Back"))
        {
            holddowncontroltimer += Time.deltaTime;
            if (holddowncontroltimer > 0.2F)
            {
                if (camerarotation == 1)
                    currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
                else if (camerarotation == 2)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
                else if (camerarotation == 3)
                    currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
                else if (camerarotation == 4)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
                direction = "back";
                holddowncontroltimer = 0;
            }
        }
        
        if (Input.GetButtonUp("Left") || Input.GetButtonUp("Right") || Input.GetButtonUp("Forward") || Input.GetButtonUp("Back"))
            holddowncontroltimer = 0;
        // Turn buttons are also view-relative: in quadrants 2 and 4 the X and Z buttons act on the
        // other world axis, and some quadrants reverse the turn direction.
        if (Input.GetButtonDown("Rotate X clockwise"))
            if (camerarotation == 1)
                rotate("xanticlockwise");
            else if (camerarotation == 2)
                rotate("zanticlockwise");
            else if (camerarotation == 3)
                rotate("xclockwise");
            else if (camerarotation == 4)
                rotate("zclockwise");
        if (Input.GetButtonDown("Rotate X counterclockwise"))
            if (camerarotation == 1)
                rotate("xclockwise");
            else if (camerarotation == 2)
                rotate("zclockwise");
            else if (camerarotation == 3)
                rotate("xanticlockwise");
            else if (camerarotation == 4)
                rotate("zanticlockwise");
        if (Input.GetButtonDown("Rotate Y clockwise"))
            if (camerarotation == 1)
                rotate("yclockwise");
            else if (camerarotation == 2)
                rotate("yclockwise");
            else if (camerarotation == 3)
                rotate("yanticlockwise");
            else if (camerarotation == 4)
                rotate("yanticlockwise");
        if (Input.GetButtonDown("Rotate Y counterclockwise"))
            if (camerarotation == 1)
                rotate("yanticlockwise");
            else if (camerarotation == 2)
                rotate("yanticlockwise");
            else if (camerarotation == 3)
                rotate("yclockwise");
            else if (camerarotation == 4)
                rotate("yclockwise");
        if (Input.GetButtonDown("Rotate Z clockwise"))
            if (camerarotation == 1)
                rotate("zanticlockwise");
            else if (camerarotation == 2)
                rotate("xclockwise");
            else if (camerarotation == 3)
                rotate("zclockwise");
            else if (camerarotation == 4)
                rotate("xanticlockwise");
        if (Input.GetButtonDown("Rotate Z counterclockwise"))
        {
            if (camerarotation == 1)
                rotate("zclockwise");
            else if (camerarotation == 2)
                rotate("xanticlockwise");
            if (camerarotation == 3)
                rotate("zanticlockwise");
            else if (camerarotation == 4)
                rotate("xclockwise");
        }
        
        // Pushes the piece back toward the 1 to 10 range on x and z by one unit for each transform
        // found outside, and lifts it one unit when a transform is below row 20 (y under -1.5),
        // which also marks it as resting.
        foreach (Transform child in currentblockschildren)
        {
            if (child.position.x < 0.5F)
                currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
            if (child.position.x > 10.5F)
            {
                currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
            }
            
            if (child.position.z <= 0)
                currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
            if (child.position.z > 10.5F)
            {
                currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
            }
            
            if (20 - child.position.y - 1 > 20.5F)
                droppingblock = false;
            if (20 - child.position.y - 1 > 20.5F)
            {
                currentcontrollingblocktransform.position += new Vector3(0, 1, 0);
                droppingblock = false;
            }
        }
        
        // Snaps cubes and root to whole units so the int casts in getmapcell reach the intended
        // cells; the snap is repeated after each step that can move the piece.
        foreach (Transform child in currentblockschildren)
            child.position = new Vector3(Mathf.Round(child.position.x), Mathf.Round(child.position.y), Mathf.Round(child.position.z));
        currentcontrollingblocktransform.position = new Vector3(Mathf.Round(currentcontrollingblocktransform.position.x), Mathf.Round(currentcontrollingblocktransform.position.y), Mathf.Round(currentcontrollingblocktransform.position.z));
        // Runs only after a move button acted this frame, so turns and the wall clamp never go
        // through blockcollision.
        if (direction != null)
            blockcollision(direction);
        foreach (Transform child in currentblockschildren)
            child.position = new Vector3(Mathf.Round(child.position.x), Mathf.Round(child.position.y), Mathf.Round(child.position.z));
        currentcontrollingblocktransform.position = new Vector3(Mathf.Round(currentcontrollingblocktransform.position.x), Mathf.Round(currentcontrollingblocktransform.position.y), Mathf.Round(currentcontrollingblocktransform.position.z));
        // The ghost is rebuilt from the clamped and snapped pose, so droppiece below lands on the
        // position the player sees.
        updatepreview();
        foreach (Transform child in currentblockschildren)
            child.position = new Vector3(Mathf.Round(child.position.x), Mathf.Round(child.position.y), Mathf.Round(child.position.z));
        currentcontrollingblocktransform.position = new Vector3(Mathf.Round(currentcontrollingblocktransform.position.x), Mathf.Round(currentcontrollingblocktransform.position.y), Mathf.Round(currentcontrollingblocktransform.position.z));
        // Hard drop needs the root at row 1 or lower (y of 18 or less); the piece jumps to the
        // ghost position and is placed at once, without the lock delay.
        if (Input.GetButtonDown("Drop"))
            if (20 - currentcontrollingblocktransform.position.y - 1 >= 1)
            {
                rotatationsonground = 0;
                droppiece();
                placeblock();
                droppingblock = true;
            }
        
        foreach (Transform child in currentblockschildren)
            child.position = new Vector3(Mathf.Round(child.position.x), Mathf.Round(child.position.y), Mathf.Round(child.position.z));
        currentcontrollingblocktransform.position = new Vector3(Mathf.Round(currentcontrollingblocktransform.position.x), Mathf.Round(currentcontrollingblocktransform.position.y), Mathf.Round(currentcontrollingblocktransform.position.z));
    }
    
    /// <summary>
    /// Puts the controlled piece into hold. If a piece is already held, the two are exchanged:
    /// nextblock is borrowed to spawn the held piece and then restored, so the next queue does not
    /// change. On the first swap the next piece spawns and a new next piece is rolled. In both
    /// cases the swap preview is rebuilt to the camera's left.
    /// </summary>
    public virtual void swappiece()
    {
        if (swappedpiece > -1)
        {
            swappingpiece = true;
            int previousnext = nextblock;
            Destroy(currentcontrollingblock);
            nextblock = swappedpiece;
            swappedpiece = currentcontrolblockID;
            spawnblock();
            swappedthisturn = true;
            // Restores the queued next piece that the exchange borrowed for spawnblock.
            nextblock = previousnext;
        }
        else
        {
            Destroy(currentcontrollingblock);
            swappedpiece = currentcontrolblockID;
            spawnblock();
            swappedthisturn = true;
            nextblock = Random.Range(0, 7);
            cameratransform = (Transform) cameraobject.GetComponent(typeof(Transform));
            nextblockpreviewobject = (GameObject) Instantiate(blockpieces[nextblock], new Vector3(0, 0, 0), currentcontrollingblocktransform.rotation);
            Transform previewtransform = (Transform) nextblockpreviewobject.GetComponent(typeof(Transform));
            previewtransform.parent = cameratransform;
            previewtransform.position = cameratransform.position;
            previewtransform.Translate(9.5F, 4, 18, cameratransform);
            previewtransform.LookAt(cameraobject);
        }
        
        swappingpiece = false;
        cameratransform = (Transform) cameraobject.GetComponent(typeof(Transform));
        // The old swap preview is replaced by the held piece, 9.5 units left of the camera and
        // turned like the newly spawned piece.
        Destroy(swapblockpreviewobject);
        swapblockpreviewobject = (GameObject) Instantiate(blockpieces[swappedpiece], new Vector3(0, 0, 0), currentcontrollingblocktransform.rotation);
        Transform swaptransform = (Transform) swapblockpreviewobject.GetComponent(typeof(Transform));
        swaptransform.parent = cameratransform;
        swaptransform.position = cameratransform.position;
        swaptransform.Translate(-9.5F, 4, 18, cameratransform);
        swaptransform.LookAt(cameraobject);
    }
    
    /// <summary>
    /// Orbits the camera at 60 degrees per second about a vertical axis through x 6, z 5 at its own
    /// height, then sorts its position into quadrant 1 to 4.
    /// </summary>
    public virtual void controlcamera()
    {
        if (Input.GetButton("Camera left"))
            cameraobject.RotateAround(new Vector3(6, cameraobject.position.y, 5), Vector3.up, 60 * Time.deltaTime);
        if (Input.GetButton("Camera right"))
            cameraobject.RotateAround(new Vector3(6, cameraobject.position.y, 5), Vector3.up, -60 * Time.deltaTime);
        // Three position boxes are tested in order and the first match wins: quadrant 2 for x
        // between -8.5 and 25 with z between -16 and -4, 3 for x 12 to 28 with z -9 to 27, 4 for x
        // -10 to 16 with z 10 to 26, and otherwise 1.
        camerarotation = 1;
        if (!(cameraobject.position.x <= -8.5F))
            if (!(cameraobject.position.x >= 25))
                if (!(cameraobject.position.z <= -16))
                    if (!(cameraobject.position.z >= -4))
                    {
                        camerarotation = 2;
                        return;
                    }
        
        if (!(cameraobject.position.x >= 28))
            if (!(cameraobject.position.x <= 12))
                if (!(cameraobject.position.z <= -9))
                    if (!(cameraobject.position.z >= 27))
                    {
                        camerarotation = 3;
                        return;
                    }
        
        if (!(cameraobject.position.x >= 16))
            if (!(cameraobject.position.x <= -10))
                if (!(cameraobject.position.z <= 10))
                    if (!(cameraobject.position.z >= 26))
                        camerarotation = 4;
    }
    
    /// <summary>
    /// Commits the controlled piece: each transform gets a smallpieces copy stored in the map at
    /// its rounded cell, then lines or layers are cleared, the counters and texts are updated and
    /// the piece is destroyed.
    /// </summary>
    public virtual void placeblock()
    {
        foreach (Transform child in currentblockschildren)
        {
            GameObject placedpiece = (GameObject) Instantiate(smallpieces[currentcontrolblockID], child.position, child.rotation);
            float x = child.position.x;
            float row = 20 - child.position.y - 1;
            float z = child.position.z;
            z = Mathf.Round(z);
            child.position = new Vector3(child.position.x, child.position.y, z);
            x = Mathf.Round(x);
            child.position = new Vector3(x, child.position.y, child.position.z);
            if (row % 1 != 0)
            {
                row = Mathf.Round(row);
                child.position = new Vector3(child.position.x, row, child.position.z);
            }
            
            // The coordinates are passed as floats and setmapcell truncates them to int, so the
            // rounding above decides which cell is taken.
            setmapcell(x, row, z, placedpiece);
        }
        
        int firstpass = 0;
        int secondpass = 0;
        // The clear routine runs twice and both counts are added together; with another mode both
        // stay 0 and the placement scores nothing.
        if (currentmode == "easy")
        {
            firstpass = resortblocks();
            secondpass = resortblocks();
        }
        else if (currentmode == "hard")
        {
            firstpass = hardresortblocks();
            secondpass = hardresortblocks();
        }
        
        linescleared = linescleared + (firstpass + secondpass);
        linesclearedtext.text = "Lines cleared: " + linescleared;
        // One level is gained when lines pass 10 × level: at level 1, reaching 11 lines leaves 1
        // and moves to level 2. The text above already shows the count from before this
        // subtraction.
        if (linescleared > currentlevel * 10)
        {
            linescleared = linescleared - (currentlevel * 10);
            currentlevel++;
        }
        
        // Points use the lines from both passes together, times the level after any level-up
        // above.
        currentpoints = currentpoints + (pointslist[firstpass + secondpass] * currentlevel);
        pointstext.text = "Points: " + currentpoints;
        // Clearing the reference and swappedthisturn lets Update spawn the next piece and allows a
        // new swap.
        Destroy(currentcontrollingblock);
        currentcontrollingblock = null;
        droppingblock = true;
        swappedthisturn = false;
    }
    
    /// <summary>
    /// Called after each timed fall of one unit: if any transform in rows 1 to 20 now sits in a
    /// filled cell, the piece goes back up one unit and is marked resting, and the break makes it
    /// rise only once.
    /// </summary>
    public virtual void blockcollisioncheck()
    {
        foreach (Transform child in currentblockschildren)
        {
            float x = child.position.x;
            float row = 20 - child.position.y - 1;
            float z = child.position.z;
            z = Mathf.Round(z);
            child.position = new Vector3(child.position.x, child.position.y, z);
            x = Mathf.Round(x);
            child.position = new Vector3(x, child.position.y, child.position.z);
            // Transforms at row 0 or above the top are not tested, so a piece still entering the
            // grid cannot collide there.
            if (row < 21 && row > 0)
            {
                object cell = getmapcell(x, row, z);
                if (!object.Equals(cell, 0) && cell != null)
                {
                    droppingblock = false;
                    currentcontrollingblocktransform.position += new Vector3(0, 1, 0);
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// Easy mode clears lines rather than layers. For each child, the row is checked for a full
    /// line of 10 along z at the child's x and a full line of 10 along x at the child's z. The
    /// function returns as soon as it finds a child above row 1, so one piece poking into the top
    /// rows ends the scan, with the lines found so far.
    /// </summary>
    public virtual int resortblocks()
    {
        int linesfound = 0;
        foreach (Transform child in currentblockschildren)
        {
            float x = child.position.x;
            float row = 20 - child.position.y - 1;
            float z = child.position.z;
            z = Mathf.Round(z);
            child.position = new Vector3(child.position.x, child.position.y, z);
            x = Mathf.Round(x);
            child.position = new Vector3(x, child.position.y, child.position.z);
            if (row % 1 != 0)
            {
                row = Mathf.Round(row);
                child.position = new Vector3(child.position.x, row, child.position.z);
            }
            
            if (row < 1)
                return linesfound;
            int filledalongz = 0;
            // Counts filled cells on the line through the cube along z (z 1 to 10 at fixed x and
            // row), and then along x at fixed z; a count of 10 means the line is full and adds
            // one.
            for (int k = 1; k < 11; k++)
                if (!object.Equals(getmapcell(x, row, k), 0))
                    filledalongz++;
            bool zlinefull = false;
            bool xlinefull = false;
            if (filledalongz == 10)
            {
                linesfound++;
                zlinefull = true;
            }
            
            int filledalongx = 0;
            for (int k = 1; k < 11; k++)
                if (!object.Equals(getmapcell(k, row, z), 0))
                    filledalongx++;
            if (filledalongx == 10)
            {
                linesfound++;
                xlinefull = true;
            }
            
            // Only the z line is full: its 10 cubes are destroyed, and then each of its 10 columns
            // moves down one row.
            if (zlinefull && !xlinefull)
            {
                for (int k = 1; k < 11; k++)
                {
                    Destroy((UnityEngine.Object) getmapcell(x, row, k));
                    setmapcell(x, row, k, 0);
                }
                
                // Rows count downward, so above - 1 is the cell over above. Going from the cleared
                // row up to row 1 copies each cell down and lowers its cube one unit, then row 1
                // is emptied; row 0 is never pulled down. For row 5: 5←4, 4←3, 3←2, 2←1, then 1 is
                // emptied.
                for (int k = 1; k < 11; k++)
                    for (float above = row; above > 0; above -= 1)
                        if (above == 1)
                            setmapcell(x, above, k, 0);
                        else
                        {
                            setmapcell(x, above, k, getmapcell(x, above - 1, k));
                            if (!object.Equals(getmapcell(x, above, k), 0))
                            {
                                Transform blocktransform = (Transform) ((GameObject) getmapcell(x, above, k)).GetComponent(typeof(Transform));
                                blocktransform.position -= new Vector3(0, 1, 0);
                            }
                        }
            }
            
            if (xlinefull && !zlinefull)
            {
                for (int k = 1; k < 11; k++)
                {
                    Destroy((UnityEngine.Object) getmapcell(k, row, z));
                    setmapcell(k, row, z, 0);
                }
                
                for (int k = 1; k < 11; k++)
                    for (float above = row; above > 0; above -= 1)
                        if (above == 1)
                            setmapcell(k, above, z, 0);
                        else
                        {
                            setmapcell(k, above, z, getmapcell(k, above - 1, z));
                            if (!object.Equals(getmapcell(k, above, z), 0))
                            {
                                Transform blocktransform = (Transform) ((GameObject) getmapcell(k, above, z)).GetComponent(typeof(Transform));
                                blocktransform.position -= new Vector3(0, 1, 0);
                            }
                        }
            }
            
            // Both lines are full and share the cell (x, row, z), so the other nine cells of each
            // line are cleared first, then the shared cell once, and each of the 19 columns is
            // shifted exactly once, so no cube is destroyed or moved twice.
            if (xlinefull)
            {
                if (zlinefull)
                {
                    for (int k = 1; k < 11; k++)
                        if (k != x)
                        {
                            Destroy((UnityEngine.Object) getmapcell(k, row, z));
                            setmapcell(k, row, z, 0);
                        }
                    
                    for (int k = 1; k < 11; k++)
                        if (k != z)
                        {
                            Destroy((UnityEngine.Object) getmapcell(x, row, k));
                            setmapcell(x, row, k, 0);
                        }
                    
                    Destroy((UnityEngine.Object) getmapcell(x, row, z));
                    setmapcell(x, row, z, 0);
                    for (int k = 1; k < 11; k++)
                        if (k != x)
                        {
                            for (float above = row; above > 0; above -= 1)
                                if (above == 1)
                                    setmapcell(k, above, z, 0);
                                else
                                {
                                    setmapcell(k, above, z, getmapcell(k, above - 1, z));
                                    if (!object.Equals(getmapcell(k, above, z), 0))
                                    {
                                        Transform blocktransform = (Transform) ((GameObject) getmapcell(k, above, z)).GetComponent(typeof(Transform));
                                        blocktransform.position -= new Vector3(0, 1, 0);
                                    }
                                }
                        }
                    
                    for (int k = 1; k < 11; k++)
                        if (k != z)
                        {
                            for (float above = row; above > 0; above -= 1)
                                if (above == 1)
                                    setmapcell(x, above, k, 0);
                                else
                                {
                                    setmapcell(x, above, k, getmapcell(x, above - 1, k));
                                    if (!object.Equals(getmapcell(x, above, k), 0))
                                    {
                                        Transform blocktransform = (Transform) ((GameObject) getmapcell(x, above, k)).GetComponent(typeof(Transform));
                                        blocktransform.position -= new Vector3(0, 1, 0);
                                    }
                                }
                        }
                    
                    for (float above = row; above > 0; above -= 1)
                        if (above == 1)
                            setmapcell(x, above, z, 0);
                        else
                        {
                            setmapcell(x, above, z, getmapcell(x, above - 1, z));
                            if (!object.Equals(getmapcell(x, above, z), 0))
                            {
                                Transform blocktransform = (Transform) ((GameObject) getmapcell(x, above, z)).GetComponent(typeof(Transform));
                                blocktransform.position -= new Vector3(0, 1, 0);
                            }
                        }
                }
            }
        }
        
        return linesfound;
    }
    
    /// <summary>
    /// Hard mode: for each cube of the placed piece the whole 10 by 10 layer at its row is tested,
    /// and if no cell holds 0 the layer is cleared and everything above drops one row. Like
    /// resortblocks, it returns at the first cube found at row 0 or above, and it returns the
    /// number of layers cleared.
    /// </summary>
    public virtual int hardresortblocks()
    {
        int linesfound = 0;
        foreach (Transform child in currentblockschildren)
        {
            float x = child.position.x;
            float row = 20 - child.position.y - 1;
            float z = child.position.z;
            z = Mathf.Round(z);
            child.position = new Vector3(child.position.x, child.position.y, z);
            x = Mathf.Round(x);
            child.position = new Vector3(x, child.position.y, child.position.z);
            if (row % 1 != 0)
            {
                row = Mathf.Round(row);
                child.position = new Vector3(child.position.x, row, child.position.z);
            }
            
            if (row < 1)
                return linesfound;
            bool layerfull = true;
            // The break leaves only the inner loop; the outer loop keeps going, but once layerfull
            // is false it stays false.
            for (int k = 1; k < 11; k++)
            {
                for (int n = 1; n < 11; n++)
                    if (object.Equals(getmapcell(n, row, k), 0))
                    {
                        layerfull = false;
                        break;
                    }
            }
            
            if (layerfull)
                linesfound++;
            if (layerfull)
            {
                // All 99 cells other than the cube's own (x, z) are destroyed first and then that
                // cell; the columns are shifted the same way, with the cube's own column done last
                // and on its own.
                for (int i = 1; i < 11; i++)
                {
                    for (int j = 1; j < 11; j++)
                        if (i != x || j != z)
                        {
                            Destroy((UnityEngine.Object) getmapcell(i, row, j));
                            setmapcell(i, row, j, 0);
                        }
                }
                
                Destroy((UnityEngine.Object) getmapcell(x, row, z));
                setmapcell(x, row, z, 0);
                for (int i = 1; i < 11; i++)
                {
                    for (int j = 1; j < 11; j++)
                        if (i != x || j != z)
                        {
                            for (float above = row; above > 0; above -= 1)
                                if (above == 1)
                                    setmapcell(i, above, j, 0);
                                else
                                {
                                    setmapcell(i, above, j, getmapcell(i, above - 1, j));
                                    if (!object.Equals(getmapcell(i, above, j), 0))
                                    {
                                        Transform blocktransform = (Transform) ((GameObject) getmapcell(i, above, j)).GetComponent(typeof(Transform));
                                        blocktransform.position -= new Vector3(0, 1, 0);
                                    }
                                }
                        }
                }
                
                for (float above = row; above > 0; above -= 1)
                    if (above == 1)
                        setmapcell(x, above, z, 0);
                    else
                    {
                        setmapcell(x, above, z, getmapcell(x, above - 1, z));
                        if (!object.Equals(getmapcell(x, above, z), 0))
                        {
                            Transform blocktransform = (Transform) ((GameObject) getmapcell(x, above, z)).GetComponent(typeof(Transform));
                            blocktransform.position -= new Vector3(0, 1, 0);
                        }
                    }
            }
        }
        
        return linesfound;
    }
    
    /// <summary>
    /// Jumps the piece to the ghost position; this depends on updatepreview having run for the
    /// current pose, which controlpiece does earlier in the same call.
    /// </summary>
    public virtual void droppiece()
    {
        Transform previewtransform = (Transform) currentpreviewblock.GetComponent(typeof(Transform));
        currentcontrollingblocktransform.position = previewtransform.position;
    }
    
    /// <summary>
    /// Undoes a sideways move that ended inside a filled cell. Only transforms inside the grid (x
    /// and z 1 to 10, rows 1 to 20) are tested, and the step taken is the opposite of the one
    /// controlpiece made for the same direction and quadrant; in quadrant 1, for example, a left
    /// move of +z is undone with -z.
    /// </summary>
    public virtual void blockcollision(object type)
    {
        bool collided = false;
        foreach (Transform child in currentblockschildren)
        {
            float x = child.position.x;
            float row = 20 - child.position.y - 1;
            float z = child.position.z;
            z = Mathf.Round(z);
            child.position = new Vector3(child.position.x, child.position.y, z);
            x = Mathf.Round(x);
            child.position = new Vector3(x, child.position.y, child.position.z);
            if (row < 21 && row > 0 && x > 0 && x < 11 && z > 0 && z < 11)
            {
                object cell = getmapcell(x, row, z);
                if (!object.Equals(cell, 0) && cell != null)
                {
                    collided = true;
                    break;
                }
            }
        }
        
        if (collided)
        {
            if (object.Equals(type, "left"))
            {
                if (camerarotation == 1)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
                else if (camerarotation == 2)
                    currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
                else if (camerarotation == 3)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
                else if (camerarotation == 4)
                    currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
            }
            else if (object.Equals(type, "right"))
            {
                if (camerarotation == 1)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
                else if (camerarotation == 2)
                    currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
                else if (camerarotation == 3)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
                else if (camerarotation == 4)
                    currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
            }
            else if (object.Equals(type, "forward"))
            {
                if (camerarotation == 1)
                    currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
                else if (camerarotation == 2)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
                else if (camerarotation == 3)
                    currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
                else if (camerarotation == 4)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
            }
            else if (object.Equals(type, "back"))
            {
                if (camerarotation == 1)
                    currentcontrollingblocktransform.position += new Vector3(-1, 0, 0);
                else if (camerarotation == 2)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, -1);
                else if (camerarotation == 3)
                    currentcontrollingblocktransform.position += new Vector3(1, 0, 0);
                else if (camerarotation == 4)
                    currentcontrollingblocktransform.position += new Vector3(0, 0, 1);
            }
        }
    }
    
    /// <summary>
    /// Rebuilds the ghost: a new alphapieces copy at the piece's pose is lowered one unit at a time
    /// until a cube enters a filled cell in the grid or passes below row 20, then raised one unit.
    /// A cube starting at y 2 (row 17) over an empty column reaches y -2 (row 21), stops there, and
    /// ends at y -1, row 20.
    /// </summary>
    public virtual void updatepreview()
    {
        Destroy(currentpreviewblock);
        currentpreviewblock = (GameObject) Instantiate(alphapieces[currentcontrolblockID], currentcontrollingblocktransform.position, currentcontrollingblocktransform.rotation);
        Transform previewtransform = (Transform) currentpreviewblock.GetComponent(typeof(Transform));
        Component[] previewchildren = currentpreviewblock.GetComponentsInChildren(typeof(Transform));
        bool landed = false;
        while (!landed)
        {
            previewtransform.position -= new Vector3(0, 1, 0);
            foreach (Transform child in previewchildren)
            {
                float x = child.position.x;
                float row = 20 - child.position.y - 1;
                float z = child.position.z;
                z = Mathf.Round(z);
                child.position = new Vector3(child.position.x, child.position.y, z);
                x = Mathf.Round(x);
                child.position = new Vector3(x, child.position.y, child.position.z);
                // A cube outside the x or z range never stops the descent; only a filled cell or
                // the floor does, and since the step comes before the test, the starting pose
                // itself is never checked.
                if (row < 21 && row > 0 && x > 0 && x < 11 && z > 0 && z < 11)
                {
                    if (!object.Equals(getmapcell(x, row, z), 0))
                    {
                        landed = true;
                        break;
                    }
                }
                else if (row >= 21)
                {
                    landed = true;
                    break;
                }
            }
        }
        
        previewtransform.position += new Vector3(0, 1, 0);
        // Sets the colour of the ghost root's own renderer to fully transparent black; renderers
        // on the child cubes are left as they are here.
        currentpreviewblock.renderer.material.color = new Color(0, 0, 0, 0);
    }
    
    /// <summary>
    /// Turns the piece 90 degrees about the world axis named by the string, then turns it back when
    /// a cube ends up in a filled cell in the grid. A string that matches none of the six names
    /// changes only the texture offsets at the end.
    /// </summary>
    public virtual void rotate(object rotation)
    {
        if (object.Equals(rotation, "xclockwise"))
        {
            currentcontrollingblocktransform.Rotate(90, 0, 0, Space.World);
            // A turn while resting restarts the lock delay and counts toward the limit of 9 turns
            // checked in Update.
            if (!droppingblock)
            {
                placetimer = 0;
                rotatationsonground++;
            }
            
            // Each cube's x and z are rounded in place before the test, so the cast in getmapcell
            // lands on the intended cell.
            foreach (Transform child in currentblockschildren)
            {
                float x = child.position.x;
                float row = 20 - child.position.y - 1;
                float z = child.position.z;
                z = Mathf.Round(z);
                child.position = new Vector3(child.position.x, child.position.y, z);
                x = Mathf.Round(x);
                child.position = new Vector3(x, child.position.y, child.position.z);
                // Cells outside x 1 to 10, z 1 to 10 or rows 1 to 20 are not tested here; walls
                // and floor are left to the clamping in controlpiece.
                if (child.position.x >= 1 && child.position.x <= 10 && child.position.z >= 1 && child.position.z <= 10 && row >= 1 && row <= 20 && !object.Equals(getmapcell(x, row, z), 0))
                    currentcontrollingblocktransform.Rotate(-90, 0, 0, Space.World);
            }
        }
        else if (object.Equals(rotation, "xanticlockwise"))
        {
            currentcontrollingblocktransform.Rotate(-90, 0, 0, Space.World);
            if (!droppingblock)
            {
                placetimer = 0;
                rotatationsonground++;
            }
            
            foreach (Transform child in currentblockschildren)
            {
                float x = child.position.x;
                float row = 20 - child.position.y - 1;
                float z = child.position.z;
                z = Mathf.Round(z);
                child.position = new Vector3(child.position.x, child.position.y, z);
                x = Mathf.Round(x);
                child.position = new Vector3(x, child.position.y, child.position.z);
                if (child.position.x >= 1 && child.position.x <= 10 && child.position.z >= 1 && child.position.z <= 10 && row >= 1 && row <= 20 && !object.Equals(getmapcell(x, row, z), 0))
                    currentcontrollingblocktransform.Rotate(90, 0, 0, Space.World);
            }
        }
        else if (object.Equals(rotation, "yclockwise"))
        {
            currentcontrollingblocktransform.Rotate(0, 90, 0, Space.World);
            if (!droppingblock)
            {
                placetimer = 0;
                rotatationsonground++;
            }
            
            foreach (Transform child in currentblockschildren)
            {
                float x = child.position.x;
                float row = 20 - child.position.y - 1;
                float z = child.position.z;
                z = Mathf.Round(z);
                child.position = new Vector3(child.position.x, child.position.y, z);
                x = Mathf.Round(x);
                child.position = new Vector3(x, child.position.y, child.position.z);
                if (child.position.x >= 1 && child.position.x <= 10 && child.position.z >= 1 && child.position.z <= 10 && row >= 1 && row <= 20 && !object.Equals(getmapcell(x, row, z), 0))
                    currentcontrollingblocktransform.Rotate(0, -90, 0, Space.World);
            }
        }
        else if (object.Equals(rotation, "yanticlockwise"))
        {
            currentcontrollingblocktransform.Rotate(0, -90, 0, Space.World);
            if (!droppingblock)
            {
                placetimer = 0;
                rotatationsonground++;
            }
            
            foreach (Transform child in currentblockschildren)
            {
                float x = child.position.x;
                float row = 20 - child.position.y - 1;
                float z = child.position.z;
                z = Mathf.Round(z);
                child.position = new Vector3(child.position.x, child.position.y, z);
                x = Mathf.Round(x);
                child.position = new Vector3(x, child.position.y, child.position.z);
                if (child.position.x >= 1 && child.position.x <= 10 && child.position.z >= 1 && child.position.z <= 10 && row >= 1 && row <= 20 && !object.Equals(getmapcell(x, row, z), 0))
                    currentcontrollingblocktransform.Rotate(0, 90, 0, Space.World);
            }
        }
        else if (object.Equals(rotation, "zclockwise"))
        {
            currentcontrollingblocktransform.Rotate(0, 0, 90, Space.World);
            if (!droppingblock)
            {
                placetimer = 0;
                rotatationsonground++;
            }
            
            foreach (Transform child in currentblockschildren)
            {
                float x = child.position.x;
                float row = 20 - child.position.y - 1;
                float z = child.position.z;
                z = Mathf.Round(z);
                child.position = new Vector3(child.position.x, child.position.y, z);
                x = Mathf.Round(x);
                child.position = new Vector3(x, child.position.y, child.position.z);
                if (child.position.x >= 1 && child.position.x <= 10 && child.position.z >= 1 && child.position.z <= 10 && row >= 1 && row <= 20 && !object.Equals(getmapcell(x, row, z), 0))
                    currentcontrollingblocktransform.Rotate(0, 0, -90, Space.World);
            }
        }
        else if (object.Equals(rotation, "zanticlockwise"))
        {
            currentcontrollingblocktransform.Rotate(0, 0, -90, Space.World);
            if (!droppingblock)
            {
                placetimer = 0;
                rotatationsonground++;
            }
            
            foreach (Transform child in currentblockschildren)
            {
                float x = child.position.x;
                float row = 20 - child.position.y - 1;
                float z = child.position.z;
                z = Mathf.Round(z);
                child.position = new Vector3(child.position.x, child.position.y, z);
                x = Mathf.Round(x);
                child.position = new Vector3(x, child.position.y, child.position.z);
                if (child.position.x >= 1 && child.position.x <= 10 && child.position.z >= 1 && child.position.z <= 10 && row >= 1 && row <= 20 && !object.Equals(getmapcell(x, row, z), 0))
                    currentcontrollingblocktransform.Rotate(0, 0, 90, Space.World);
            }
        }
        
        // After each call, sets the texture offset to (0, 0) on every renderer in the piece, root
        // and cubes alike.
        Component[] renderers = currentcontrollingblock.GetComponentsInChildren(typeof(Renderer));
        foreach (Renderer blockrenderer in renderers)
            blockrenderer.material.mainTextureOffset = new Vector2(0, 0);
    }
    
    /// <summary>
    /// Destroys every cube stored in the map and sets every cell back to 0, over the same ranges
    /// that Main builds.
    /// </summary>
    public virtual void resetmap()
    {
        for (int x = 1; x < 11; x++)
            for (int row = 0; row < 21; row++)
                for (int z = 1; z < 12; z++)
                {
                    if (!object.Equals(getmapcell(x, row, z), 0))
                        Destroy((UnityEngine.Object) getmapcell(x, row, z));
                    setmapcell(x, row, z, 0);
                }
    }
    
    /// <summary>
    /// Builds the map: map[x] for x 1 to 10, each with rows 0 to 20, and each row with z cells 1 to
    /// 11 set to 0. Index 0 of map is not created, and getmapcell and setmapcell need this
    /// structure in place before their first use.
    /// </summary>
    public virtual void Main()
    {
        for (int x = 1; x < 11; x++)
        {
            map[x] = new UnityScript.Lang.Array();
            for (int row = 0; row < 21; row++)
            {
                ((UnityScript.Lang.Array) map[x])[row] = new UnityScript.Lang.Array();
                for (int z = 1; z < 12; z++)
                    setmapcell(x, row, z, 0);
            }
        }
    }
    
    /// <summary>
    /// Reads a cell; each float coordinate is cast to int, which drops the fraction (4.9 becomes
    /// 4), so callers round positions before calling.
    /// </summary>
    object getmapcell(float x, float row, float z)
    {
        UnityScript.Lang.Array column = (UnityScript.Lang.Array) map[(int) x];
        UnityScript.Lang.Array layer = (UnityScript.Lang.Array) column[(int) row];
        return layer[(int) z];
    }
    
    /// <summary>
    /// Writes a cell with the same truncating casts as getmapcell; the value stored is either 0 or
    /// a placed cube GameObject.
    /// </summary>
    void setmapcell(float x, float row, float z, object value)
    {
        UnityScript.Lang.Array column = (UnityScript.Lang.Array) map[(int) x];
        UnityScript.Lang.Array layer = (UnityScript.Lang.Array) column[(int) row];
        layer[(int) z] = value;
    }
}
