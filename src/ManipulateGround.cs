/*
 * Turns short arrow-key sequences into a ground-shoving spell. Update collects presses into
 * actionList while each lands within maxDelay seconds of the last; the third press, or a pause
 * after the second, hands the list to castRay. castRay walks a point out from the Player object
 * until it nears a Ground-tagged object, and manipulate pushes nearby Ground objects from there
 * and triggers an Animator animation. delay and actionsPending are shared by these methods and
 * reset after each cast.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManipulateGround : MonoBehaviour
{
    public double maxDelay = 0.5f; // max delay antal sekunder mellan arrow knappar som hanteras som action
    public double radius = 5f; // radien som den förflyttar marken i
    public double strength = 5f; // Hastigheten
    public double healthDeducted = 5f; // Hur mycker health som dras från spelaren

    private List<ActionDir> actionList = new List<ActionDir>(); // lagrar action (i rätt ordning), i listan kan det endast lagras 3 actions 
    private double delay = 0; // delay är counter föra all tiden mellan arrow action
    private bool actionsPending = false;

    public double rayAcc = 0.5f; // Hur ofta en ray ska "kollidera" med objekt
    public double maxRayLength = 10f; // Hur långt en ray kan gå

    /// <summary>
    /// Ground-tagged objects, refetched by updateGameObjList before every scan so objects added or
    /// removed since the last scan are seen.
    /// </summary>
    private GameObject[] objs;
    /// <summary>
    /// Fetched in Start, so manipulate needs an Animator on this same GameObject.
    /// </summary>
    private Animator anim;

    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// delay is 0 when idle; once positive it counts seconds since the last accepted press, which
    /// is what maxDelay is measured against.
    /// </summary>
    void Update(){
        if(delay > 0)
            delay += Time.deltaTime;

        if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow)){
            if(delay <= 0){
                delay+=Time.deltaTime;
                addAction();
            }
            else{
                switch(actionList.Count){
                    case 1:
                        addAction();
                        break;
                    // The third press casts at once instead of waiting out maxDelay.
                    case 2:
                        addAction();
                        castRay();
                        delay = 0;
                        break;
                    default:
                        Debug.Log("actionlist count: " + actionList.Count + "\n Delay: " + delay);
                        break;
                }
            }
        }
        // After maxDelay seconds with no further press, a lone press is dropped and a longer
        // sequence is cast. Example: maxDelay 0.5, Right then Up 0.3 s later, then nothing: 0.5 s
        // after Up, castRay runs with [RIGHT, UP].
        if(actionsPending && delay >= maxDelay){
            if(actionList.Count == 1){
                delay = 0;
                actionsPending = false;
                clearActions();
            }
            else if(actionList.Count > 1){
                castRay();
            }
        }
    }

    /// <summary>
    /// Appends one entry per arrow pressed this frame, so two keys hit in the same frame add two
    /// entries. Setting delay to this frame's deltaTime restarts the maxDelay window from this
    /// press.
    /// </summary>
    private void addAction(){
        if(Input.GetKeyDown(KeyCode.RightArrow)){
           actionList.Add(ActionDir.RIGHT);
           Debug.Log("Right Arrow Action Added, delay: " + delay);
        }
         
        if(Input.GetKeyDown(KeyCode.LeftArrow)){
            actionList.Add(ActionDir.LEFT);
            Debug.Log("Left Arrow Action Added, delay: " + delay);
        }
         
        if(Input.GetKeyDown(KeyCode.UpArrow)){
            actionList.Add(ActionDir.UP);
            Debug.Log("Up Arrow Action Added, delay: " + delay);
        }
         
        if(Input.GetKeyDown(KeyCode.DownArrow)){
            actionList.Add(ActionDir.DOWN);
            Debug.Log("Down Arrow Action Added, delay: " + delay);
        }
        
        actionsPending = true;
        delay = Time.deltaTime;
    }

    /// <summary>
    /// The first action aims the search and the second is the push direction; list and delay are
    /// cleared at the end whatever the count, so the next press starts fresh.
    /// </summary>
    private void castRay(){
        Debug.Log("castRay()");
        actionsPending = false;

        // Needs an object named Player in the scene; the search starts at its position, not this
        // object's.
        Vector2 rayPos = GameObject.Find("Player").transform.position;

        if(actionList.Count == 2){

            double curRayLength = 0;
            bool hit = false;
            // Steps of rayAcc until a hit or maxRayLength travelled; with 0.5 and 10 that is at
            // most 20 steps. The point is moved before it is tested, so the start position itself
            // is never checked.
            while(curRayLength < maxRayLength && !hit){
                switch(actionList[0]){
                    case ActionDir.RIGHT:
                        rayPos = new Vector2((float)(rayPos.x + rayAcc), rayPos.y);
                        break;
                    case ActionDir.LEFT:
                        rayPos = new Vector2((float)(rayPos.x - rayAcc), rayPos.y);
                        break;
                    case ActionDir.UP:
                        rayPos = new Vector2(rayPos.x, (float)(rayPos.y + rayAcc));
                        break;
                    case ActionDir.DOWN:
                        rayPos = new Vector2(rayPos.x, (float)(rayPos.y - rayAcc));
                        break;
                }

                if(checkCollision(rayPos)){
                    hit = true;
                }

                curRayLength += rayAcc;
            }

            if(!hit){
                // A horizontal aim that hit nothing continues straight down from the far end of
                // the horizontal search, for up to another maxRayLength.
                if(actionList[0]!=ActionDir.UP && actionList[0]!=ActionDir.DOWN){
                    curRayLength = 0;
                    while((actionList[0].Equals(ActionDir.RIGHT) || actionList[0].Equals(ActionDir.LEFT)) && curRayLength < maxRayLength && !hit){
                        Debug.Log("WHILE LOOP D:");

                        rayPos = new Vector2(rayPos.x, (float)(rayPos.y - rayAcc));

                        if(checkCollision(rayPos)){
                            hit = true;
                        }

                        curRayLength += rayAcc;
                    }
                }
            }

            if(hit){
                Debug.Log(actionList[1]);
                manipulate(rayPos, actionList[1], actionList[0]);
            }
        }
        else if(actionList.Count == 3){
            
        }
        else{
            Debug.Log("Something happened and the action list has more or less than the disired amount of actions");
        }

        clearActions();
        delay = 0;
    }

    /// <summary>
    /// Pushes each Ground object within radius of pos; each needs a GroundMovement component. The
    /// animation trigger is set once per object in range, and not at all when none are in range.
    /// </summary>
    private void manipulate(Vector2 pos, ActionDir dir, ActionDir firstDir){
        Debug.Log("manipulate()");

        List<GameObject> newObjList = new List<GameObject>();
        List<double> newObjDistance = new List<double>();

        updateGameObjList();

        for(int i = 0; i < objs.Length; i++){
            double dist = getDistance(pos, objs[i].transform.position);

            // Objects exactly on the radius edge are included but get zero strength.
            if(dist <= radius){
                newObjList.Add(objs[i]);
                newObjDistance.Add(dist);
            }
        }

        for(int i = 0; i < newObjList.Count; i++){
            GroundMovement groundMove = newObjList[i].GetComponent<GroundMovement>();

            // Strength falls off linearly from 1 at pos to 0 at the radius edge. For example, dist
            // 2 and radius 5 give 0.6, so the push is 5 * 0.6 = 3.
            double str = 1 - (newObjDistance[i] / radius);

            switch(dir){
                case ActionDir.RIGHT:
                    groundMove.setNewAction(Vector2.right * (float)strength * (float)str, dir);
                    // Pushing the same way the ray was aimed plays MagicOut; any other aim plays
                    // MagicIn.
                    if(firstDir == ActionDir.RIGHT)
                        anim.SetTrigger("MagicOut");
                    else 
                        anim.SetTrigger("MagicIn");
                break;
                case ActionDir.LEFT:
                    groundMove.setNewAction(Vector2.left * (float)strength * (float)str, dir);
                    if(firstDir == ActionDir.LEFT)
                        anim.SetTrigger("MagicOut");
                    else 
                        anim.SetTrigger("MagicIn");
                    break;
                case ActionDir.UP:
                    groundMove.setNewAction(Vector2.up * (float)strength * (float)str, dir);
                    anim.SetTrigger("MagicUp");
                    break;
                case ActionDir.DOWN:
                    groundMove.setNewAction(Vector2.down * (float)strength * (float)str, dir);
                    anim.SetTrigger("MagicDown");
                    break;
            }
        }
    }

    /// <summary>
    /// True as soon as any Ground object's position lies within rayAcc of rayPos; only positions
    /// are compared, not object size or colliders.
    /// </summary>
    private bool checkCollision(Vector2 rayPos){
        Debug.Log("checkCollision()");

        updateGameObjList();

        for (int i = 0; i < objs.Length; i++)
        {
            Vector2 objPos = objs[i].transform.position;
            if (getDistance(rayPos, objPos) <= rayAcc)
            {
                Debug.Log("HIT");
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Euclidean distance; for (0,0) and (3,4) it returns 5.
    /// </summary>
    private double getDistance(Vector2 pos1, Vector2 pos2){
        return Mathf.Sqrt(Mathf.Pow(pos1.x - pos2.x, 2) + Mathf.Pow(pos1.y - pos2.y, 2));
    }

    private void clearActions(){
        actionList.Clear();
        Debug.Log("Actionlist cleared");
    }

    /// <summary>
    /// With no Ground objects the array is empty, so rays never hit and nothing is pushed.
    /// </summary>
    private void updateGameObjList(){
        objs = GameObject.FindGameObjectsWithTag("Ground");
    }
}
