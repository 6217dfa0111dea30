/*
 * Drives a side-view minimap. Each frame it finds the finish, both checkpoints and the bike body
 * by name. It then moves their map markers, and this object for the bike, to the same X at a fixed
 * height with Z at 0, so only horizontal progress shows.
 */
using UnityEngine;

public class TractorPoint : MonoBehaviour
{
    public GameObject bike;
    public GameObject finishpointobj;
    public GameObject finishpointmap;

    public GameObject checkpointAobj;
    public GameObject checkpointAmap;
    public GameObject checkpointBobj;
    public GameObject checkpointBmap;


    void Update()
    {
        // The lookups repeat every frame. If a named object is absent, Find returns null and the
        // position reads below throw.
        finishpointobj = GameObject.Find("finishpoint");
        checkpointAobj = GameObject.Find("CheckpointA");
        checkpointBobj = GameObject.Find("CheckpointB");
        bike = GameObject.Find("body");
        finishpointmap.transform.position = new Vector3(finishpointobj.transform.position.x, 1169.7f, 0);
        checkpointAmap.transform.position = new Vector3(checkpointAobj.transform.position.x, 1169.7f, 0);
        checkpointBmap.transform.position = new Vector3(checkpointBobj.transform.position.x, 1169.7f, 0);


        transform.position = new Vector3(bike.transform.position.x, 1169.7f, 0);
    }
}
